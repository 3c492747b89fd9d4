/*
 * Wraps the native CC_Steam library so the game can read the Steam user, sync friends to the
 * Database and report achievements and stats. Most public methods return at once unless
 * Global.platform is steam, while Init and GetUserID call the library regardless. Achievement and
 * stat enums are passed to the library as their integer values.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class Steam
{
    /// <summary>
    /// Set only after a successful Steam_Init, so a failed Init can be retried.
    /// </summary>
    static bool inited = false;

    [DllImport("CC_Steam", EntryPoint = "Steam_Init")]
    static extern int Steam_Init();
    [DllImport("CC_Steam", EntryPoint = "Steam_Outit")]
    static extern void Steam_Outit();

    [DllImport("CC_Steam", EntryPoint = "Steam_GetUserID")]
    static extern ulong Steam_GetUserID();
	[DllImport("CC_Steam", EntryPoint = "Steam_GetTicket")]
	static extern System.IntPtr Steam_GetTicket();
	[DllImport("CC_Steam", EntryPoint = "Steam_GetUserName")]
	static extern System.IntPtr Steam_GetUserName();
    [DllImport("CC_Steam", EntryPoint = "Steam_GetNFriends")]
    static extern int Steam_GetNFriends();
    [DllImport("CC_Steam", EntryPoint = "Steam_GetFriend")]
    static extern ulong Steam_GetFriend(int i);

    [DllImport("CC_Steam", EntryPoint = "Steam_SetAchievement")]
    static extern void Steam_SetAchievement(int achievement_nr);

    [DllImport("CC_Steam", EntryPoint = "Steam_AddStat")]
    static extern void Steam_AddStat(int stat_nr, int inc);
    [DllImport("CC_Steam", EntryPoint = "Steam_Update")]
    static extern int Steam_Update();
    [DllImport("CC_Steam", EntryPoint = "Steam_Save")]
    static extern void Steam_Save();

	[DllImport("CC_Steam", EntryPoint = "Steam_ClearStats")]
	static extern bool Steam_ClearStats();
	
	public static bool Init()
    {
        if (inited)
        {
            return true;
        }
        // Any result other than 2 counts as failure.
        if (Steam_Init() != 2)
        {
            return false;
        }
        inited = true;
        return true;
    }

	public static void Update()
    {
        if (Global.platform != Platform.steam)
        {
            return;
        }
        Steam_Update();
	}

    public static void Save()
    {
        if (Global.platform != Platform.steam)
        {
            return;
        }
        Steam_Save();
    }

    public static void Outit()
    {
        if (Global.platform != Platform.steam)
        {
            return;
        }
        Steam_Outit();
    }

    public static ulong GetUserID()
    {
        return Steam_GetUserID();
    }

    public static string GetUserName()
    {
        if (Global.platform != Platform.steam)
        {
            return string.Empty;
        }

        string str = string.Empty;
        System.IntPtr pStr = Steam_GetUserName();
        str = Marshal.PtrToStringAnsi(pStr);
        // An empty name is returned as empty, but a name that the filter empties becomes "...".
        if (str == string.Empty)
        {
            return string.Empty;
        }
        str = Utils.FilterPlayerName(str);
        if (str == string.Empty)
        {
            str = "...";
        }
        return str;
    }

    public static string GetTicket()
    {
        return string.Empty;
    }

    public static void SynchFriends()
    {
        if (Global.platform != Platform.steam)
        {
            return;
        }

        int n = Steam_GetNFriends();
        // -1 means no friend list is available; otherwise each friend ID is sent as its decimal
        // string.
        if (n == -1)
        {
            return;
        }
        string[] ids = new string[n];
        for (int i = 0; i < n; i++)
        {
            ids[i] = Steam_GetFriend(i).ToString();
        }
        Database.SynchFriends(ids);
    }

    public static void Check(Achievement a, int n)
    {
        Check(a, n, n);
    }

    /// <summary>
    /// day50 is gained only at exactly 50, and multikill at 5 or more. caps_hoarded needs n to
    /// reach 100 while prev was below 100, so the two-argument overload, which passes n as prev,
    /// never gains it. Any other achievement is only logged here.
    /// </summary>
    public static void Check(Achievement a, int n, int prev)
    {
        if (Global.platform != Platform.steam)
        {
            return;
        }

        switch (a)
        {
            case Achievement.day50:
            if (n == 50)
            {
                Gain(a);
            }
            break;
            case Achievement.caps_hoarded:
            if (n >= 100 && prev < 100)
            {
                Gain(a);
            }
            break;
            case Achievement.multikill:
            if (n >= 5)
            {
                Gain(a);
            }
            break;
            default:
            Debug.LogWarning("Should not check achievement " + a + " for amount");
            return;
        }
    }

    /// <summary>
    /// Logs the achievement and passes its enum value to the library.
    /// </summary>
    public static void Gain(Achievement a)
    {
        if (Global.platform != Platform.steam)
        {
            return;
        }
        Debug.Log("Achievement: " + a.ToString());
        Steam_SetAchievement((int)a);
    }

    /// <summary>
    /// Adds inc to the stat whose index is the enum value.
    /// </summary>
    public static void AddStat(SteamStat s, int inc)
    {
        if (Global.platform != Platform.steam)
        {
            return;
        }
        Steam_AddStat((int)s, inc);
    }

    public static void ClearStats()
    {
        if (Global.platform != Platform.steam)
        {
            return;
        }
        Steam_ClearStats();
    }
}

/*
 * Draws the game's menus with Unity's immediate-mode GUI, one screen at a time, chosen by the
 * state field. OnGUI runs for every GUI event. When the state is result_progress or shop, it first
 * handles clicks on the cargo grid and draws that grid at fixed screen positions. It then draws
 * the same window twice, a dark shadow and then the visible one, and WindowMenu dispatches on
 * state to the screen methods. Back is the central state machine that leads the end-of-run
 * sequence from highscore through new cargo, progress and rewards to the main menu. FillProgress
 * must run before the progress, shop and reward screens, because it builds paCargoList,
 * shopCargoList and the counts those screens read, while selectedCargo carries the picked grid
 * cell between CargoClick, CargoScreen, SubWindowCargo and WindowShop.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Menu : MonoBehaviour
{
	/// <summary>
	/// When true, WindowResultProgress leaves out the rank progress bar.
	/// </summary>
	public static bool travelHyperdrive;

	/// <summary>
	/// The screen being shown; MenuState.none makes OnGUI draw nothing, and OnGUI resets the cargo
	/// selection and music whenever a pass ends with a different state than it began.
	/// </summary>
	public MenuState state;
	public AudioSource drone;
	public SFX sfxBuy, sfxButtonClick, sfxButtonOver;
	/// <summary>
	/// texBarEmpty and texBarFull make the rank progress bar, and texCargoHighlight frames grid
	/// cells both for set highlights and for the keyboard cursor.
	/// </summary>
	public Texture texBarEmpty, texBarFull, texCargoHighlight, textCargoScanner;
	public GUIStyle styleLabel = new GUIStyle (), styleButton = new GUIStyle (), styleCargo = new GUIStyle ();
	public GUIStyle styleTextFieldMedium = new GUIStyle (), styleTextFieldSmall = new GUIStyle ();
	/// <summary>
	/// Text colour of each UIStyle, in its order: normal, error, header, highlight, disabled, back.
	/// </summary>
	public Color[] styleColors = {
		Color.white, new Color (1f, 0.35f, 0.3f), new Color (1f, 0.8f, 0.4f),
		new Color (0.45f, 1f, 0.45f), new Color (0.5f, 0.5f, 0.5f), new Color (0.75f, 0.9f, 1f)
	};

	// Layout
	public Rect windowRectLargeMenu;
	/// <summary>
	/// Shared by every scroll view on these screens; Back resets it to zero so a new screen starts
	/// at the top.
	/// </summary>
	public Vector2 scrollPos;
	/// <summary>
	/// cargoScreenLeft and cargoScreenTop are screen fractions passed to RelX and RelY for the
	/// grid's top-left corner; cargoCol1Width is the left column that SubWindowCargo fills beside
	/// the grid.
	/// </summary>
	public float cargoCol1Width, cargoScreenLeft = 0.12f, cargoScreenTop = 0.3f;
	/// <summary>
	/// Number of grid rows; cells with y outside 0 to cargoListHeight - 1 are only warned about,
	/// not skipped.
	/// </summary>
	public int cargoListHeight = 10;
	/// <summary>
	/// OnGUI's loop sets this to 1 while the shadow window is drawn and then to 0 for the visible
	/// window.
	/// </summary>
	public int shadowPass;
	// The cargo grid's 90 cells are the first controls, so the next one is number 90; -1 is none.
	public int controlActive = -1, controlIndex = 90;
	/// <summary>
	/// Cleared at the start of each OnGUI, set by CargoScreen to the name of the cargo under the
	/// mouse, and drawn as a bar near the bottom of the screen when not empty.
	/// </summary>
	public string tooltipOverride = string.Empty;
	public MenuSoundType currentSound;
	string lastHover = string.Empty;
	GUIStyle[] labelStyles, buttonStyles;
	int stylesHeight = -1;

	// Progress screen
	public MenuState resultProgressFrom;
	/// <summary>
	/// paRankPrev is the rank before the latest cargo was added, and -1 means none;
	/// WindowResultProgress compares against it to award rank achievements.
	/// </summary>
	public int paNCollected, paRankPrev = -1, paScannersAvailable;
	/// <summary>
	/// Set by FillProgress; they switch the found count and the scanner count to the highlight
	/// colour when this run added to them.
	/// </summary>
	public bool paNewCargoHighlight, paNewScannersHighlight;
	public List<CargoSet> paNewSets = new List<CargoSet> ();
	public List<int> paCargoHighlights = new List<int> ();
	public List<ObjectIntPair> paCargoList = new List<ObjectIntPair> ();
	public List<Collectible> paScanners = new List<Collectible> ();
	/// <summary>
	/// When false on the progress screen, CargoScreen plays no hover sounds for the cells.
	/// </summary>
	public bool paCanClickCargo;
	/// <summary>
	/// The nr of the collectible that gets paCargoMessage drawn over its cell; -1 draws no message.
	/// </summary>
	public int paCargoMessageNr = -1;
	public string paCargoMessage = string.Empty;
	/// <summary>
	/// The progress screen shows no continue or back buttons until this is true; FillProgress sets
	/// it at once.
	/// </summary>
	public bool progressAnimDone;

	// Shop
	public bool showShop;
	/// <summary>
	/// payPossible is the total value of all found cargo, shopTotalCost is delivery plus service,
	/// and paid is the sum of the costs of items clicked off in the shop.
	/// </summary>
	public int payPossible, shopTotalCost, shopService = 5, shopDelivery = 10, paid;
	public List<ObjectIntPair> shopCargoList = new List<ObjectIntPair> ();
	/// <summary>
	/// For a cargo cell picked with the mouse or keyboard, the value is the cell's entry in the
	/// cargo lists; -1 means nothing is picked.
	/// </summary>
	public int selectedCargo = -1;
	/// <summary>
	/// First step of the two-click scanner install; CargoClick clears it, so picking another cell
	/// cancels the confirmation.
	/// </summary>
	public bool installScannerChosen;

	// Drawings and postcards
	public int drawingIndex, nDrawings;
	public bool drawingNew;
	public Texture2D[] drawings = new Texture2D[0];
	public bool postcardEditing;
	/// <summary>
	/// At -1 the postcard screen shows the single postcard field, and at 0 or more it pages through
	/// postcards.
	/// </summary>
	public int postcardsIndex = -1;
	public Postcard postcard;
	public List<Postcard> postcards = new List<Postcard> ();
	public PostcardCoords postcardCoords = new PostcardCoords ();

	//
	// ENDMENUS
	//

	void WindowResultNewCargo ()
	{
		// Lists the cargo this run found, each with name, description and icon, and a note when a
		// pass was found.
		GameResult result = Highscore.lastResult;

		// The column is fixed to the window height so the FlexibleSpace further down pushes
		// Continue to the bottom edge.
		GUILayout.BeginVertical (GUILayout.Height (windowRectLargeMenu.height));

		if (result.newCargo.Count > 0) {
			LayoutLabel (Text.Get ("MENUFOUND_CARGO"), UISize.large, UIStyle.header);
		} else if (result.passFound) {
			LayoutLabel (Text.Get ("MENUFOUND_PASS"), UISize.large, UIStyle.header);
		}

		GUILayout.Space (RelY (0.05f));

		if (result.newCargo.Count > 0) {
			// The list scrolls within 70% of the window height, so a long haul cannot push the
			// button off the window.
			scrollPos = GUILayout.BeginScrollView (scrollPos, GUILayout.Height (windowRectLargeMenu.height * 0.7f));

			for (int i = 0; i < result.newCargo.Count; i++) {
				Collectible cargo = result.newCargo [i];

				GUILayout.BeginHorizontal ();
				GUILayout.BeginVertical ();
				LayoutLabel (cargo.nameNoSlashes, UISize.medium, UIStyle.header);
				LayoutLabel ("   " + cargo.desc, UISize.small);
				GUILayout.EndVertical ();
				LayoutTexture (cargo.iconTexture, false);
				GUILayout.EndHorizontal ();

			}
			GUILayout.EndScrollView ();
		}
		// Pass

		if (result.passFound) {
			GUILayout.Space (RelY (0.05f));
			LayoutLabel (Text.Get ("MENUFOUND_PASS_MSG") + " 1", UISize.medium, UIStyle.highlight);
		}

		GUILayout.FlexibleSpace ();

		GUILayout.BeginHorizontal ();
		GUILayout.FlexibleSpace ();
		if (LayoutButton (Text.Get ("GENERIC_CONTINUE"), UISize.medium, UIStyle.back)) {
			// From result_newcargo, Back always goes on to result_progress.
			Back ();
		}
		GUILayout.EndHorizontal ();

		GUILayout.EndVertical ();

	}

	/// <summary>
	/// Shows the rank, the progress bar, the found count, the scanners and newly completed sets
	/// beside the grid, plus the parcel and navigation buttons.
	/// </summary>
	void WindowResultProgress ()
	{
		// The outer vertical and the horizontal opened below hold SubWindowCargo on the left and
		// this column on the right; the matching End calls close them in the reverse order at the
		// end.
		GUILayout.BeginVertical (GUILayout.Height (windowRectLargeMenu.height));

		LayoutLabel (Text.Get ("MENUPROGRESS_TITLE"), UISize.large, UIStyle.header);

		// Columns
		GUILayout.BeginHorizontal ();

		// Fills the left column with the details of the picked cell, pushed down below the grid
		// that CargoScreen draws on its own.
		SubWindowCargo ();

		// Right list
		GUILayout.BeginVertical (GUILayout.Width (windowRectLargeMenu.width - (cargoCol1Width * 1.1f)));

		// Rank
		GUILayout.BeginHorizontal ();
		LayoutLabel (Text.Get ("MENUPROGRESS_RANK"), UISize.medium, UIStyle.header);
		// The rank comes only from the number of distinct cargo found. An achievement is gained
		// when it differs from paRankPrev, for example from 4 to 5 for rank1. Writing paRankPrev
		// straight after makes this fire once per change, though this method runs for every GUI
		// event and twice per OnGUI.
		int newRank = UpgradesMeta.GetRankFromCargoFound (paNCollected);
		if (paRankPrev != -1 && newRank != paRankPrev) { // dirty!
			// Achievement
			if (newRank == 5) {
				Steam.Gain (Achievement.rank1);
			}
			if (newRank == 9) {
				Steam.Gain (Achievement.rank2);
			}
			if (newRank == 13) {
				Steam.Gain (Achievement.rank3);
			}
		}
		paRankPrev = newRank;
		LayoutLabel (newRank.ToString (), UISize.large, UIStyle.highlight, GUILayout.Width (RelX (0.1f)));
		GUILayout.Space (RelX (0.01f));
		LayoutLabel ("(" + UpgradesMeta.RankTitle (newRank) + ")", UISize.medium);
		GUILayout.EndHorizontal ();

		// Hyperdrive travel please
		if (!Menu.travelHyperdrive) {
			// Progress
			string progressHint = string.Empty;
			// The hint is shown when the screen was opened from the main menu or the run found
			// nothing new.
			if (resultProgressFrom == MenuState.main || Highscore.lastResult.newCargo.Count == 0) {
				progressHint = Text.Get ("MENUPROGRESS_PROGRESS_HINT");
			}
			GUILayout.Space (RelY (0.02f));
			LayoutLabel (Text.Get ("MENUPROGRESS_PROGRESS"), progressHint, UISize.medium, UIStyle.header);
			GUILayout.BeginHorizontal ();
			float progress = UpgradesMeta.GetRankProgressFromCargoFound (paNCollected);
			// Avoid showing nothing at all
			if (progress == 0f) {
				// A sliver of bar stays visible at zero progress; otherwise the full part is drawn
				// at the width scaled by progress, so 0.5 fills half of it.
				progress = 0.02f;
			}
			Rect r = GUILayoutUtility.GetRect (RelX (0.3f), RelY (0.03f));
			GUI.DrawTexture (r, texBarEmpty, ScaleMode.StretchToFill);
			r.width *= progress;
			GUI.DrawTexture (r, texBarFull, ScaleMode.StretchToFill);
			GUILayout.EndHorizontal ();
		}

		GUILayout.Space (RelY (0.05f));
		GUILayout.BeginHorizontal ();
		LayoutLabel (paNCollected.ToString (), UISize.medium, paNewCargoHighlight ? UIStyle.highlight : UIStyle.normal);
		// Shows the found count against the total number of collectibles.
		LayoutLabel (" " + Text.Get ("MENUPROGRESS_NCARGO", Collectible.GetN ().ToString ()), UISize.medium);
		GUILayout.FlexibleSpace ();
		GUILayout.EndHorizontal ();

		if (UpgradesMeta.IsUnlocked (UpgradeEffectMeta.scanners)) {
			GUILayout.Space (RelY (0.05f));
			GUILayout.BeginHorizontal ();
			string scannersHint = Text.Get ("MENUPROGRESS_SCANNERS_HINT");
			LayoutLabel (Text.Get ("MENUPROGRESS_SCANNERS") + " ", scannersHint, UISize.medium);
			LayoutLabel (paScannersAvailable.ToString (), scannersHint, UISize.medium, paNewScannersHighlight ? UIStyle.highlight : UIStyle.normal);
			GUILayout.FlexibleSpace ();
			GUILayout.EndHorizontal ();

			// Each newly completed set is a button that replaces the grid highlights with that
			// set's members.
			if (paNewSets.Count > 0) {
				GUILayout.Space (RelY (0.05f));
				LayoutLabel (paNewSets.Count == 1 ? Text.Get ("MENUPROGRESS_SET_COMPLETED") : Text.Get ("MENUPROGRESS_SETS_COMPLETED"), UISize.medium, UIStyle.header);
				foreach (CargoSet c in paNewSets) {
					if (LayoutButton (" - " + Collectible.CargoSetName (c), UISize.medium)) {
						paCargoHighlights.Clear ();
						foreach (ObjectIntPair op in paCargoList) {
							Collectible coll = op.ob as Collectible;
							if (coll.cargoSet == c) {
								paCargoHighlights.Add (coll.nr);
							}
						}
					}
				}
			}

		}

		GUILayout.FlexibleSpace ();

		GUILayout.BeginHorizontal ();
		GUILayout.FlexibleSpace ();
		if (showShop) {

			string parcelHint = Text.Get ("MENUPROGRESS_PARCEL_HINT");
			// The hint explains why the parcel cannot be paid when the value of found cargo is
			// below delivery plus service.
			if (payPossible < shopTotalCost) {
				parcelHint += "\n(" + Text.Get ("MENUPROGRESS_PARCEL_CANT_AFFORD") + ")";
			}
			if (LayoutButton (Text.Get ("MENUPROGRESS_PARCEL"), parcelHint, UISize.medium, payPossible < shopTotalCost ? UIStyle.disabled : UIStyle.normal)) {
				state = MenuState.shop;
			}
		}
		GUILayout.EndHorizontal ();

		GUILayout.BeginHorizontal ();
		GUILayout.FlexibleSpace ();
		if (progressAnimDone) {
			// Opened from the main menu, the screen offers promotions and back on separate rows;
			// after a run it offers only Continue, which Back turns into the rewards screen.
			if (resultProgressFrom == MenuState.main) {
				if (LayoutButton (Text.Get ("MENUPROGRESS_PROMOTIONS"), Text.Get ("MENUPROGRESS_PROMOTIONS_HINT"), UISize.medium, UIStyle.back)) {
					state = MenuState.result_rewards;
				}
				// Closes the promotions row and opens a new one so Back sits on its own
				// right-aligned line.
				GUILayout.EndHorizontal ();
				GUILayout.BeginHorizontal ();
				GUILayout.FlexibleSpace ();
				if (LayoutButton (Text.Get ("GENERIC_BACK"), UISize.medium, UIStyle.back)) {
					Back ();
				}
			} else {
				if (LayoutButton (Text.Get ("GENERIC_CONTINUE"), UISize.medium, UIStyle.back)) {
					Back ();
				}
			}

		}
		GUILayout.EndHorizontal ();

		GUILayout.EndVertical ();

		GUILayout.EndHorizontal ();

		GUILayout.EndVertical (); // Had been removed but must be here
	}

	/// <summary>
	/// Parcel screen: each grid click removes one found item and adds its cost to paid, and once
	/// paid covers delivery plus service, Deliver saves the reduced counts and queues a gift email.
	/// </summary>
	void WindowShop ()
	{

		GUILayout.BeginVertical (GUILayout.Height (windowRectLargeMenu.height));

		LayoutLabel (Text.Get ("MENUPARCEL_TITLE"), UISize.large, UIStyle.header);

		// Columns
		GUILayout.BeginHorizontal ();

		// Left list
		GUILayout.BeginVertical (GUILayout.Width (cargoCol1Width));
		GUILayout.Space (10f); // This is to push the list down a little to align with the screen center rather than center
		GUILayout.EndVertical ();

		// Right list
		GUILayout.BeginVertical (GUILayout.Width (windowRectLargeMenu.width - (cargoCol1Width * 1.1f)));

		LayoutLabel (Text.Get ("MENUPARCEL_MSG"), UISize.small, UIStyle.header);

		GUILayout.BeginHorizontal ();
		GUILayout.BeginVertical ();
		LayoutLabel (Text.Get ("MENUPARCEL_DELIVERY") + " ", UISize.medium);
		// The service and total rows appear only when there is a service fee.
		if (shopService > 0) {
			LayoutLabel (Text.Get ("MENUPARCEL_SERVICE") + " ", UISize.medium);
			LayoutLabel (Text.Get ("MENUPARCEL_TOTAL") + " ", UISize.medium);
		}
		GUILayout.EndVertical ();
		GUILayout.BeginVertical ();
		LayoutLabel (shopDelivery.ToString (), UISize.medium);
		if (shopService > 0) {
			LayoutLabel (shopService.ToString (), UISize.medium);
			LayoutLabel (shopTotalCost.ToString (), UISize.medium, UIStyle.highlight);
		}
		GUILayout.EndVertical ();

		GUILayout.EndHorizontal ();

		// Consumes one selection: an item with a count of 3 drops to 2 and its cost is added to
		// paid. Resetting to -1 keeps one click from being counted on every later event.
		if (selectedCargo > -1) {
			ObjectIntPair op = shopCargoList [selectedCargo];
			if (op.i > 0) {
				op.i--;
				Collectible cargo = op.ob as Collectible;
				paid += cargo.GetCost ();
			}
			selectedCargo = -1;
		}

		GUILayout.Space (RelY (0.05f));
		if (payPossible < shopTotalCost) {
			LayoutLabel (Text.Get ("MENUPARCEL_CANT_AFFORD"), UISize.medium);
		} else {
			LayoutLabel (Text.Get ("MENUPARCEL_PAID") + " " + paid, Text.Get ("MENUPARCEL_PAID_TIP"), UISize.medium, UIStyle.highlight);
			// Deliver stays a disabled label until paid reaches the total.
			if (paid < shopTotalCost) {
				LayoutLabel (Text.Get ("MENUPARCEL_DELIVER"), UISize.medium, UIStyle.disabled);
			} else {
				if (LayoutButton (Text.Get ("MENUPARCEL_DELIVER"), UISize.medium)) {
					Audio.PlaySFX (Global.menu.audio, Global.menu.sfxBuy);
					// The reduced counts become the stored cargo list, so the paid-off items are
					// gone.
					Database.SetCargoList (shopCargoList);

					// Email
					int day = Global.day + 1;
					// The gift is dated from the next day, Global.day + 1, plus Rnd.Range(1, 4)
					// days.
					Email email = new Email (EmailType.gift, string.Empty, day + Rnd.Range (1, 4));
					Email.Add (email);

					// Hides the parcel button on the progress screen until FillProgress runs
					// again.
					showShop = false;
					Back ();
				}
			}
		}

		GUILayout.FlexibleSpace ();

		GUILayout.BeginHorizontal ();
		GUILayout.FlexibleSpace ();
		if (LayoutButton (Text.Get ("GENERIC_BACK"), UISize.medium, UIStyle.back)) {
			Back ();
		}
		GUILayout.EndHorizontal ();

		GUILayout.EndVertical ();

		GUILayout.EndHorizontal ();

		GUILayout.EndVertical (); // Had been removed but must be here
	}

	/// <summary>
	/// Shows the current rank, the promotions this run earns, the rewards already held with their
	/// ranks, and the next reward still to reach.
	/// </summary>
	void WindowResultRewards ()
	{

		GUILayout.BeginVertical (GUILayout.Height (windowRectLargeMenu.height));

		LayoutLabel (Text.Get ("MENUPROMOTIONS_TITLE"), UISize.large, UIStyle.header);

		GUILayout.Space (RelY (0.05f));

		int newRank = UpgradesMeta.GetRankFromCargoFound (paNCollected);
		LayoutLabel (Text.Get ("MENUPROMOTIONS_RANK") + newRank + " (" + UpgradesMeta.RankTitle (newRank) + ")", UISize.medium, UIStyle.header);

		int nNew = 0;
		// Promotions are counted only after a run: upgrades not yet unlocked whose needed count
		// the found total now reaches.
		if (resultProgressFrom != MenuState.main) {
			foreach (UpgradeMeta m in UpgradesMeta.upgrades.Values) {
				if (!m.unlocked && paNCollected >= m.needed) {
					nNew++;
				}
			}
			if (nNew > 0) {
				string promoText = Text.Get ("MENUPROMOTIONS_PROMOTION");
				GUILayout.Space (RelY (0.05f));
				LayoutLabel (promoText, UISize.medium, UIStyle.header);
				foreach (UpgradeMeta m in UpgradesMeta.upgrades.Values) {
					if (!m.unlocked && paNCollected >= m.needed) {
						LayoutLabel (Text.Get ("MENUPROMOTIONS_REWARD") + " " + m.name, UISize.medium, UIStyle.highlight);
						LayoutLabel ("  " + m.desc, UISize.medium, UIStyle.normal);
					}
				}
			}
		}

		// Previous
		int nPrev = 0;
		foreach (UpgradeMeta m in UpgradesMeta.upgrades.Values) {
			if (m.unlocked) {
				nPrev++;
			}
		}
		if (nPrev > 0) {
			string prevText = Text.Get ("MENUPROMOTIONS_REWARDS_PREV");
			if (resultProgressFrom == MenuState.main) {
				prevText = Text.Get ("MENUPROMOTIONS_REWARDS_GAINED");
			}
			GUILayout.Space (RelY (0.05f));
			LayoutLabel (prevText, UISize.medium, UIStyle.header);
			// No miners
			int prevRank = (newRank - nNew);
			List<UpgradeMeta> listPrev = new List<UpgradeMeta> ();
			foreach (UpgradeMeta m in UpgradesMeta.upgrades.Values) {
				if (m.unlocked) {
					listPrev.Add (m);
				}
			}
			// The unlocked upgrades are walked from last to first, so the labels count down as the
			// walk goes back.
			for (int i = listPrev.Count - 1; i >= 0; i--) {
				UpgradeMeta m = listPrev [i];
				LayoutLabel (Text.Get ("MENUPROMOTIONS_RANK_PREV", prevRank.ToString ()) + " " + m.name, m.desc, UISize.small, UIStyle.header);
				prevRank--;
			}
		}

		// Next
		string nextReward = string.Empty;
		// The next reward is the first upgrade, in the dictionary's enumeration order, whose
		// needed count is still above the found count; if there is none, the line is left out.
		foreach (UpgradeMeta m in UpgradesMeta.upgrades.Values) {
			if (paNCollected < m.needed) {
				nextReward = m.name;
				break;
			}
		}
		if (nextReward != string.Empty) {
			GUILayout.Space (RelY (0.05f));
			LayoutLabel (Text.Get ("MENUPROMOTIONS_REWARD_NEXT") + " " + nextReward, UISize.medium, UIStyle.normal);
		}

		GUILayout.FlexibleSpace ();

		GUILayout.BeginHorizontal ();
		GUILayout.FlexibleSpace ();
		if (resultProgressFrom == MenuState.main) {
			if (LayoutButton (Text.Get ("GENERIC_BACK"), UISize.medium, UIStyle.back)) {
				Back ();
			}
		} else {
			if (LayoutButton (Text.Get ("GENERIC_CONTINUE"), UISize.medium, UIStyle.back)) {
				Back ();
			}
		}
		GUILayout.EndHorizontal ();

		GUILayout.EndVertical ();

	}

	/// <summary>
	/// Left column of the progress screen: name, rarity, description and scanner install for the
	/// picked cell of paCargoList.
	/// </summary>
	void SubWindowCargo ()
	{
		// Left list
		GUILayout.BeginVertical (GUILayout.Width (cargoCol1Width));
		// Starts the details below the grid: 15% of the screen height plus the grid's height.
		GUILayout.Space (RelY (0.15f) + cargoFieldHeight);
		if (selectedCargo >= 0) {
			int n = paCargoList [selectedCargo].i;
			Collectible c = paCargoList [selectedCargo].ob as Collectible;
			// A cell counts as unknown only if it was never found (-1) and neither peek nor an
			// installed scanner reveals it; an unknown cell shows the unknown icon and name.
			bool empty = (n == -1 && !c.peek && !c.hasScanner);
			Texture tex = empty ? Collectible.unknownTexture : c.iconTexture;
			GUILayout.BeginHorizontal ();
			GUILayout.BeginVertical (GUILayout.Width (40f));
			// The icon and the "Nx" count are shown only for found cargo.
			if (n > -1) {
				LayoutTexture (tex, false);
				LayoutLabel (n + "x", UISize.small);
			}
			GUILayout.EndVertical ();
			GUILayout.BeginVertical ();
			string name = c.nameNoSlashes;
            if(empty)
                name = Text.Get("MENUPROGRESS_UNKNOWN");
            LayoutLabel (name, UISize.small, UIStyle.header);
			LayoutLabel (Text.Get ("MENUPROGRESS_RARITY") + " " + Collectible.RarityName (c.rarity), UISize.small);
			GUILayout.EndVertical ();
			GUILayout.EndHorizontal ();
			string desc = c.desc;
            // A never-found cargo keeps its description hidden even when peek or a scanner shows
            // its icon.
            if(n == -1)
                desc = Text.Get("MENUPROGRESS_UNKNOWN_HINT");
            LayoutLabel (desc, UISize.small);

			// Scanners
			if (UpgradesMeta.IsUnlocked (UpgradeEffectMeta.scanners)) {
				if (c.hasScanner) {
					LayoutLabel (Text.Get ("MENUPROGRESS_INSTALLED"), Text.Get ("MENUPROGRESS_INSTALLED_HINT"), UISize.small, UIStyle.highlight);
				} else {
					if (paScannersAvailable > 0) {
						string scannerHint = Text.Get ("MENUPROGRESS_INSTALL_HINT");
						// Installing takes two clicks: the first arms installScannerChosen, and
						// the second marks the cargo, saves the scanner list through MetaData and
						// uses up one available scanner.
						if (!installScannerChosen) {
							if (LayoutButton (Text.Get ("MENUPROGRESS_INSTALL"), scannerHint, UISize.small)) {
								installScannerChosen = true;
							}
						} else {
							if (LayoutButton (Text.Get ("MENUPROGRESS_INSTALL_SURE"), scannerHint, UISize.small)) {
								c.hasScanner = true;
								paScanners.Add (c);
								MetaData.SetScanners (paScanners);
								installScannerChosen = false;
								paScannersAvailable--;
							}
						}
					}
				}
			}
		}
		GUILayout.EndVertical ();

	}

	/// <summary>
	/// Maps controlActive onto a grid cell number as controlActive - (controlIndex - 90). For
	/// example, with controlIndex 95 and controlActive 12, the result is cell 7. The getter reads
	/// -1 outside the progress and shop screens, and the setter does nothing there.
	/// </summary>
	int controlActiveCargo {
		get {
			if (state != MenuState.result_progress && state != MenuState.shop) {
				return -1;
			} else {
				return controlActive - (controlIndex - 90);
			}
		}
		set {
			if (state == MenuState.result_progress || state == MenuState.shop) {
				controlActive = controlIndex - 90 + value;
			}
		}
	}

	static int cargoListGap {
		// The gap between cells is 0.6% of the screen, truncated to whole pixels.
		get { return (int)RelX (0.006f); }
	}

	static int cargoFieldWidth {
		// Nine cells of 24 pixels plus gap; a gap of 6 gives 270.
		get { return (24 + cargoListGap) * 9; }
	}

	static int cargoFieldHeight {
		get { return (24 + cargoListGap) * 9; }
	}

	/// <summary>
	/// Draws every collectible's icon at its x/y cell of a 9-column grid. It also draws highlights,
	/// the keyboard cursor, scanner marks, hover tooltip and sounds, and shop counts. It returns
	/// how many entries have a count above -1.
	/// </summary>
	int CargoScreen (ref List<ObjectIntPair> cargo_list)
	{
		// Clicking is possible everywhere except on the progress screen while paCanClickCargo is
		// false.
		bool canClick = !(state == MenuState.result_progress && paCanClickCargo == false);

		int nFilled = 0;

		Rect r = new Rect (0f, 0f, 24f, 24f);
		float offset = 24f + cargoListGap;

		int controlSelectedX = -1;
		int controlSelectedY = -1;
		int contActive = controlActiveCargo;
		if (contActive >= 0) {
			// A cell number splits into 9 columns: cell 20 is column 2, row 2.
			controlSelectedX = contActive % 9;
			controlSelectedY = contActive / 9;
			// Cell (8,0) and cell (0,9) are never cursor positions. The cursor is moved one step
			// inward, and controlActive is adjusted too, so the next pass starts from the moved
			// cell.
			if (controlSelectedX == 8 && controlSelectedY == 0) {
				controlSelectedX--;
				controlActive--;
			}
			if (controlSelectedX == 0 && controlSelectedY == 9) {
				controlSelectedX++;
				controlActive++;
			}
		}

		string tooltip = string.Empty;
		// Iterates Collectible.GetN() entries by index, so cargo_list needs at least that many.
		for (int i = 0; i < Collectible.GetN (); i++) {
			Collectible c = cargo_list [i].ob as Collectible;
			// Position
			int x = c.x;
			int y = c.y;
			if (x < 0 || x >= 9 || y < 0 || y >= cargoListHeight) {
				Debug.LogWarning ("collectible " + c.nameNoSlashes + ": x/y out of range");
			}
			r.x = RelX (cargoScreenLeft) + (x * offset);
			r.y = RelY (cargoScreenTop) + (y * offset);
			Rect r2 = r;
			// The picked cell is drawn nudged 2 pixels down and right.
			if (i == selectedCargo) {
				r2.x += 2;
				r2.y += 2;
			}
			int nCollected = cargo_list [i].i;
			bool scanner = c.hasScanner;
			bool empty = (nCollected == -1 && !c.peek && !scanner);
			Texture t = empty ? Collectible.unknownTexture : c.iconTexture;
			// Never-found cargo is drawn at 30% opacity, and its highlight frame as well, because
			// the colour is reset only after the frame.
			if (nCollected == -1) {
				GUI.color = new Color (1f, 1f, 1f, 0.3f);
			}
			GUI.DrawTexture (r2, t);
			bool highlight = paCargoHighlights.Contains (c.nr);
			if (highlight) {
				// A 33-pixel frame around the 24-pixel icon, moved 4.5 pixels up and left so it is
				// centred.
				Rect rh = new Rect (r);
				rh.width = 33;
				rh.height = 33;
				rh.x -= 4.5f;
				rh.y -= 4.5f;
				GUI.DrawTexture (rh, texCargoHighlight);
			}
			GUI.color = Color.white;
			if (x == controlSelectedX && y == controlSelectedY) {
				Rect rh = new Rect (r);
				// The cursor frame uses the same texture with a negative width anchored at its
				// right edge. With a gap of 0, it spans from r.x - 4.5 to r.x + 28.5, the same box
				// as the highlight.
				rh.width = -33;
				rh.height = 33;
				rh.x += 4.5f + offset;
				rh.y -= 4.5f;
				GUI.DrawTexture (rh, texCargoHighlight);
				// The keyboard cursor sets selectedCargo on each draw while it rests on this cell.
				selectedCargo = i;
			}
			if (scanner) {
				// r is shifted up 4 pixels for the scanner mark, and the tooltip and sound checks
				// for this cell then use the shifted rect; x and y are set again for the next
				// cell.
				r.y -= 4;
				GUI.DrawTexture (r, textCargoScanner);
			}
			// Tooltip
			if (state != MenuState.shop && !empty && r.Contains (Event.current.mousePosition)) {
				tooltip = c.name;
			}
			// Sounds
			if (canClick) {
				CheckButtonSounds (c.name, r, false);
			}
			if (nCollected > -1) {
				nFilled++;
			}
		}

		tooltipOverride = tooltip;

		// While the parcel is not yet paid, each found cell shows its remaining count.
		if (state == MenuState.shop && paid < shopTotalCost) {
			for (int i = 0; i < Collectible.GetN (); i++) {
				int nSelected = cargo_list [i].i;
				if (nSelected == -1) {
					continue;
				}
				Collectible c = cargo_list [i].ob as Collectible;
				CargoLabel (c.x, c.y, offset, nSelected.ToString ());
			}
		}
		// The message cell is found by nr rather than by position.
		if (paCargoMessageNr > -1) {
			int idx = FindCollectible (cargo_list, paCargoMessageNr);
			Collectible c = cargo_list [idx].ob as Collectible;
			CargoLabel (c.x, c.y, offset, paCargoMessage);
		}

		return nFilled;

	}

	/// <summary>
	/// Draws a label centred on grid cell (x, y), with d as the cell pitch: a box of 20% by 10% of
	/// the screen whose middle lies on the cell centre, starting at 60% of the cell's height.
	/// </summary>
	void CargoLabel (int x, int y, float d, string msg)
	{
		Rect r = new Rect (0f, 0f, RelX (0.2f), RelY (0.1f));
		if (x < 0 || x >= 9 || y < 0 || y >= cargoListHeight) {
			Debug.LogWarning ("CargoLabel: x/y out of range");
		}
		r.x = RelX (cargoScreenLeft) + (x * d);
		r.x += d * 0.5f - RelX (0.1f);
		r.y = RelY (cargoScreenTop) + (y * d);
		r.y += d * 0.6f;
		// A black copy drawn first, then a white one 2 pixels left and 1 pixel up, gives the text
		// a shadow.
		GUI.color = Color.black;
		GUI.Label (r, msg, styleCargo);
		r.x -= 2;
		r.y -= 1;
		GUI.color = Color.white;
		GUI.Label (r, msg, styleCargo);
	}

	void CargoClick (List<ObjectIntPair> cargo_list)
	{
		// Input.mousePosition counts y from the bottom, while GUI coordinates count from the top,
		// so y is flipped.
		Vector2 clickFrom = new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y);

		float offset = 24f + cargoListGap;

		// Floor of the offset from the grid corner over the cell pitch gives the cell: with the
		// corner at 100 and a pitch of 30, x = 175 is column 2. Clicks outside the grid return
		// early and keep the current selection.
		int cx = Mathf.FloorToInt ((clickFrom.x - RelX (cargoScreenLeft)) / offset);
		int cy = Mathf.FloorToInt ((clickFrom.y - RelY (cargoScreenTop)) / offset);
		if (cx < 0 || cx >= 9 || cy < 0 || cy >= cargoListHeight) {
			return;
		}

		// A click on an empty cell inside the grid picks nothing, so it clears the selection.
		int selectedNr = -1;
		foreach (ObjectIntPair op in cargo_list) {
			Collectible c = op.ob as Collectible;
			if (cx == c.x && cy == c.y) {
				selectedNr = c.nr;
				CheckButtonSounds (true);
			}
		}
		selectedCargo = selectedNr;
		controlActiveCargo = -1;
		// controlActive ends at -2 and overrides the setter just above. While controlIndex is at
		// least 90, controlActiveCargo then reads below 0, and CargoScreen draws no keyboard
		// cursor.
		controlActive = -2;
		installScannerChosen = false;
	}

	void DrawingScreen ()
	{
		// Draws the chosen drawing centred at its native pixel size; the centring uses integer
		// division.
		if (drawingIndex >= 0 && drawingIndex < drawings.Length) {
			Texture2D tex = drawings [drawingIndex];
			int width = tex.width;
			int height = tex.height;
			GUI.DrawTexture (new Rect ((Screen.width - width) / 2, (Screen.height - height) / 2, (float)width, (float)height), tex);
		}
	}

	void WindowDrawings ()
	{

		GUILayout.BeginVertical ();
		GUILayout.FlexibleSpace ();

		// Paging is hidden while drawingNew is set; otherwise Previous and Next appear only where
		// there is a drawing to go to.
		if (!drawingNew) {
			GUILayout.BeginHorizontal ();
			if (drawingIndex > 0 && LayoutButton (Text.Get ("MENUPARCEL_PREVIOUS"), UISize.medium)) {
				drawingIndex--;
			}
			GUILayout.FlexibleSpace ();
			if (drawingIndex < nDrawings - 1 && LayoutButton (Text.Get ("MENUPARCEL_NEXT"), UISize.medium)) {
				drawingIndex++;
			}
			GUILayout.EndHorizontal ();
		}

		GUILayout.BeginHorizontal ();
		GUILayout.FlexibleSpace ();
		if (LayoutButton (Text.Get ("GENERIC_CLOSE"), UISize.medium, UIStyle.back)) {
			Back ();
		}
		GUILayout.EndHorizontal ();

		GUILayout.EndVertical ();
	}

	void OnGUI ()
	{
		// MenuState.none draws nothing, not even the tooltip bar.
		if (state == MenuState.none) {
			return;
		}
		UpdateLayout ();
		// The state is captured before any window can change it, so a change made during this pass
		// is detected at the end.
		MenuState shown = state;
		tooltipOverride = string.Empty;
		if (state == MenuState.result_progress || state == MenuState.shop) {
			List<ObjectIntPair> list = state == MenuState.shop ? shopCargoList : paCargoList;
			// The click is applied before the grid is drawn, so the new selection appears in the
			// same pass.
			if (Event.current.type == EventType.MouseDown) {
				CargoClick (list);
			}
			CargoScreen (ref list);
		}
		if (state == MenuState.drawings) {
			DrawingScreen ();
		}
		// The large rect is used for the result screens, drawings and postcards; other screens use
		// a centred box of 40% by 50% of the screen.
		Rect r = IsLargeMenu () || state == MenuState.drawings || state == MenuState.postcard ? windowRectLargeMenu : RelRect (0.3f, 0.25f, 0.4f, 0.5f);
		// The shadow pass draws the same window offset and dark, then the visible pass on top.
		for (shadowPass = 1; shadowPass >= 0; shadowPass--) {
			// The window id is the pass number, so the shadow is window 1, offset 3 pixels, and
			// the visible one is window 0.
			GUILayout.Window (shadowPass, new Rect (r.x + shadowPass * 3, r.y + shadowPass * 3, r.width, r.height), WindowMenu, string.Empty, styleLabel);
		}
		if (tooltipOverride != string.Empty) {
			GUI.Label (RelRect (0.1f, 0.93f, 0.8f, 0.05f), tooltipOverride, styleLabel);
		}
		if (state != shown) {
			// Any screen change drops the cargo selection and lets the music follow the new state.
			selectedCargo = -1;
			Music.UpdateMusic ();
		}
	}

	/// <summary>
	/// Draws the screen for the current state; OnGUI calls it once for the shadow and once for the
	/// visible window.
	/// </summary>
	void WindowMenu (int id)
	{
		switch (state) {
		case MenuState.main:
			LayoutOnlineMessage (UISize.small, UIStyle.normal);
			if (LayoutButton (Text.Get ("MENUMAIN_START"), UISize.large)) {
				state = MenuState.worlds;
			}
			if (LayoutButton (Text.Get ("MENUMAIN_PROGRESS"), UISize.medium)) {
				// From the main menu, progress is filled with no new cargo, so it shows only the
				// stored state.
				FillProgress (new List<Collectible> ());
				resultProgressFrom = MenuState.main;
				state = MenuState.result_progress;
			}
			if (LayoutButton (Text.Get ("MENUMAIN_OPTIONS"), UISize.medium)) {
				state = MenuState.options;
			}
			break;
		case MenuState.options:
			WindowOptions ();
			break;
		case MenuState.steam_failure:
			LayoutLabel (Text.Get ("MENUSTEAM_FAILURE"), UISize.medium, UIStyle.error);
			if (LayoutButton (Text.Get ("GENERIC_QUIT"), UISize.medium)) {
				Application.Quit ();
			}
			break;
		case MenuState.worlds:
			WindowWorlds ();
			break;
		case MenuState.result_newcargo:
			WindowResultNewCargo ();
			break;
		case MenuState.result_progress:
			WindowResultProgress ();
			break;
		case MenuState.shop:
			WindowShop ();
			break;
		case MenuState.result_rewards:
			WindowResultRewards ();
			break;
		case MenuState.drawings:
			WindowDrawings ();
			break;
		case MenuState.postcard:
			WindowPostcard ();
			break;
		case MenuState.console_upgrades:
			WindowUpgrades ();
			break;
		case MenuState.console_navigator:
			if (LayoutButton (Text.Get ("MENUNAVIGATOR_HOME"), UISize.medium)) {
				Console.currentConsole.Close ();
				state = MenuState.none;
				Global.global0.StartCoroutine (Global.global0.CGoHome ());
			}
			// Falls through to the default Back button beneath the home button.
			goto default;
		case MenuState.backMenu:
			if (LayoutButton (Text.Get ("GENERIC_CONTINUE"), UISize.medium)) {
				Back ();
			}
			if (LayoutButton (Text.Get ("MENUMAIN_OPTIONS"), UISize.medium)) {
				state = MenuState.options;
			}
			if (LayoutButton (Text.Get ("MENUBACK_LEAVE"), UISize.medium)) {
				Global.global0.EndRun ();
			}
			break;
		default:
			if (LayoutButton (Text.Get ("GENERIC_BACK"), UISize.medium)) {
				Back ();
			}
			break;
		}
	}

	/// <summary>
	/// The world's name (its seed) and a start button for each game mode the player may play.
	/// </summary>
	void WindowWorlds ()
	{
		// Shows the world's name field and a start button for each game mode that is available.
		LayoutLabel (Text.Get ("MENUWORLDS_TITLE"), UISize.large, UIStyle.header);
		LayoutLabel (Text.Get ("MENUWORLDS_NAME"), UISize.small);
		// The typed name is filtered on every pass, so the field never holds characters the filter
		// rejects.
		Global.worldName = Utils.FilterSectorName (LayoutTextField (Global.worldName, 20, UISize.medium));
		foreach (GameMode mode in System.Enum.GetValues (typeof(GameMode))) {
			// The button text key comes from the enum name, for example MENUWORLDS_JOURNEY; the
			// journey mode is hidden until its upgrade is unlocked.
			if ((mode != GameMode.journey || UpgradesMeta.IsUnlocked (UpgradeEffectMeta.journey)) && LayoutButton (Text.Get ("MENUWORLDS_" + mode.ToString ().ToUpper ()), UISize.medium)) {
				Global.gameMode = mode;
				// An empty name gets a random one of the form "W" plus a number.
				if (Global.worldName == string.Empty) {
					Global.worldName = "W" + Rnd.Range (1, 10000);
				}
				Global.global0.StartGame ();
			}
		}
		if (LayoutButton (Text.Get ("GENERIC_BACK"), UISize.medium, UIStyle.back)) {
			Back ();
		}
	}

	/// <summary>
	/// The options screen, from the main menu and the back menu; each choice takes effect at once.
	/// </summary>
	void WindowOptions ()
	{
		LayoutLabel (Text.Get ("MENUOPTIONS_TITLE"), UISize.large, UIStyle.header);
		GUILayout.BeginHorizontal ();
		LayoutLabel (Text.Get ("MENUOPTIONS_QUALITY"), UISize.medium);
		for (int i = 0; i < 3; i++) {
			// Only a click on a quality level other than the current one changes anything.
			if (LayoutToggle (QualitySettings.GetQualityLevel () == i, GetQualityString (i)) && QualitySettings.GetQualityLevel () != i) {
				QualitySettings.SetQualityLevel (i);
				// The camera's effects are allowed by the quality, so they are set again.
				Global.cam.bloomOn = Global.cam.bloomOn;
				Global.cam.vignettingOn = Global.cam.vignettingOn;
			}
		}
		GUILayout.EndHorizontal ();
		// A volume steps down a quarter with each click, from silence back to full.
		if (LayoutButton (Text.Get ("MENUOPTIONS_MUSIC", Mathf.RoundToInt (Global.optionsVolumeMusic * 100f).ToString ()), UISize.medium)) {
			// The shown percentage is the volume times 100, rounded.
			Global.optionsVolumeMusic = Global.optionsVolumeMusic > 0f ? Global.optionsVolumeMusic - 0.25f : 1f;
			Music.UpdateVolume ();
		}
		if (LayoutButton (Text.Get ("MENUOPTIONS_SOUND", Mathf.RoundToInt (Global.optionsVolumeSound * 100f).ToString ()), UISize.medium)) {
			Global.optionsVolumeSound = Global.optionsVolumeSound > 0f ? Global.optionsVolumeSound - 0.25f : 1f;
		}
		// The toggle returns its new value, so a difference from the stored value means it was
		// clicked; the audio environment is set again only while in the back menu.
		if (LayoutToggle (Global.optionsSilentSpace, Text.Get ("MENUOPTIONS_SILENT_SPACE")) != Global.optionsSilentSpace) {
			Global.optionsSilentSpace = !Global.optionsSilentSpace;
			if (Global.mainState == MainState.backmenu) {
				Audio.SetEnv (Global.player.containerObject.container);
			}
		}
		GUILayout.BeginHorizontal ();
		LayoutLabel (Text.Get ("MENUOPTIONS_CROSSHAIR"), UISize.medium);
		for (int i = 0; i < 3; i++) {
			if (LayoutToggle (Global.optionsCrosshairInfo == i, Text.Get ("MENUOPTIONS_CROSSHAIR_" + i))) {
				Global.optionsCrosshairInfo = i;
			}
		}
		GUILayout.EndHorizontal ();
		// Gamma steps up by a half, from 2 back to none.
		float gamma = Global.cam.effectGamma.gammaCorrection;
		if (LayoutButton (Text.Get ("MENUOPTIONS_GAMMA", gamma.ToString ("0.0", System.Globalization.CultureInfo.InvariantCulture)), UISize.medium)) {
			Global.cam.SetGamma (gamma < 2f ? gamma + 0.5f : 0f);
		}
		// The aim type follows the toggle on every pass, not only on a click.
		bool keys = LayoutToggle (Controls.aimType == AimType.cursor_keys, Text.Get ("MENUOPTIONS_AIM_KEYS"));
		Controls.aimType = keys ? AimType.cursor_keys : AimType.mouse;
		if (LayoutButton (Text.Get ("GENERIC_BACK"), UISize.medium, UIStyle.back)) {
			Back ();
		}
	}

	/// <summary>
	/// Leads from the current screen to the one before or after it.
	/// </summary>
	public void Back ()
	{
		scrollPos = Vector2.zero;
		switch (state) {
		case MenuState.result_highscore:
		case MenuState.result_newcargo:
			GameResult result = Highscore.lastResult;
			resultProgressFrom = state;
			// resultProgressFrom records which result screen led here; from highscore the sequence
			// goes through new cargo only when the run found cargo or a pass.
			state = (state == MenuState.result_highscore && (result.newCargo.Count > 0 || result.passFound)) ? MenuState.result_newcargo : MenuState.result_progress;
			break;
		case MenuState.result_progress:
			// Progress opened from the main menu goes back to it, and after a run it goes on to
			// the rewards.
			state = resultProgressFrom == MenuState.main ? MenuState.main : MenuState.result_rewards;
			break;
		case MenuState.shop:
			state = MenuState.result_progress;
			break;
		case MenuState.result_rewards:
			if (resultProgressFrom == MenuState.main) {
				state = MenuState.result_progress;
			} else {
				// After a run the promotions are applied only here, as the rewards screen is left,
				// and then the main menu is shown.
				MetaData.ApplyPromotions ();
				Global.global0.ShowMainMenu ();
			}
			break;
		case MenuState.backMenu:
		case MenuState.drawings:
		case MenuState.postcard:
			// Leaving these overlays returns to play and sets the time scale back to 1.
			state = MenuState.none;
			Global.mainState = MainState.game;
			Time.timeScale = 1f;
			break;
		case MenuState.main:
		case MenuState.none:
			break;
		default:
			// Relies on the MenuState declaration order: states from console_cargo up to just
			// before result_highscore are console screens, which close the open console.
			if (state >= MenuState.console_cargo && state < MenuState.result_highscore) {
				if (Console.currentConsole != null) {
					Console.currentConsole.Close ();
				}
				state = MenuState.none;
			} else {
				// Every other screen, such as options or worlds, returns to the back menu during a
				// game and to the main menu otherwise.
				state = Global.mainState == MainState.backmenu ? MenuState.backMenu : MenuState.main;
			}
			break;
		}
	}

	/// <summary>
	/// The run's end: the result screens over Highscore.lastResult, in the order Back leads.
	/// </summary>
	public void ShowResults ()
	{
		// Back from result_highscore picks new cargo or progress and sets resultProgressFrom, so
		// FillProgress must run first with this run's cargo.
		FillProgress (Highscore.lastResult.newCargo);
		state = MenuState.result_highscore;
		Back ();
	}

	/// <summary>
	/// The progress and parcel state: the count of each cargo found so far (kept in the online cargo
	/// list, -1 for never found) plus new_cargo, and what it can pay.
	/// </summary>
	void FillProgress (List<Collectible> new_cargo)
	{
		// Builds one entry per collectible from the stored list, with -1 where the stored list has
		// no entry.
		paCargoList = new List<ObjectIntPair> ();
		foreach (Collectible c in Collectible.list) {
			int i = FindCollectible (Database.cargoList, c.nr);
			paCargoList.Add (new ObjectIntPair (c, i < 0 ? -1 : Database.cargoList [i].i));
		}
		// Found count and completed sets are taken before this run's cargo is added, to tell what
		// is new.
		int nBefore = CountFound ();
		List<CargoSet> setsBefore = CompletedSets ();
		paCargoHighlights.Clear ();
		foreach (Collectible c in new_cargo) {
			// The code treats a collectible's nr and its position in these lists as the same
			// number. An unfound count of -1 becomes 1 on the first find, and 3 becomes 4.
			paCargoList [c.nr].i = Mathf.Max (paCargoList [c.nr].i, 0) + 1;
			paCargoHighlights.Add (c.nr);
		}
		// The updated counts are stored at once, before any screen is shown.
		Database.SetCargoList (paCargoList);
		paNCollected = CountFound ();
		paRankPrev = UpgradesMeta.GetRankFromCargoFound (nBefore);
		paNewCargoHighlight = paNCollected > nBefore;
		// One scanner for each completed set.
		paNewSets = CompletedSets ();
		// Scanners available are the completed sets minus the scanners already installed: 3 sets
		// and 1 scanner leave 2.
		paScannersAvailable = paNewSets.Count - MetaData.scanners.Count;
		// Only the sets completed by this run remain, for the list on the progress screen.
		paNewSets.RemoveAll (setsBefore.Contains);
		paNewScannersHighlight = paNewSets.Count > 0;
		paScanners = new List<Collectible> (MetaData.scanners);
		paCanClickCargo = progressAnimDone = true;
		shopCargoList = new List<ObjectIntPair> ();
		payPossible = paid = 0;
		foreach (ObjectIntPair op in paCargoList) {
			shopCargoList.Add (new ObjectIntPair (op.ob, op.i));
			// Each found item is worth its cost, so 2 of a cost-5 cargo add 10, and unfound ones
			// add nothing.
			payPossible += Mathf.Max (op.i, 0) * (op.ob as Collectible).GetCost ();
		}
		shopTotalCost = shopDelivery + shopService;
		// The parcel button appears only once at least one cargo has been found.
		showShop = paNCollected > 0;
	}

	int CountFound ()
	{
		int n = 0;
		foreach (ObjectIntPair op in paCargoList) {
			if (op.i > -1) {
				n++;
			}
		}
		return n;
	}

	List<CargoSet> CompletedSets ()
	{
		// Takes each distinct set once, then removes any set that has a member never found; with
		// an empty list, no sets are complete.
		List<CargoSet> sets = new List<CargoSet> ();
		foreach (ObjectIntPair op in paCargoList) {
			CargoSet s = (op.ob as Collectible).cargoSet;
			if (!sets.Contains (s)) {
				sets.Add (s);
			}
		}
		foreach (ObjectIntPair op in paCargoList) {
			if (op.i < 0) {
				sets.Remove ((op.ob as Collectible).cargoSet);
			}
		}
		return sets;
	}

	/// <summary>
	/// The drawings pickup: the drawings the delivered parcels (gift emails) brought, three each.
	/// </summary>
	public void OpenDrawings ()
	{
		// Each gift email brings three drawings, so 2 gifts load drawing1 to drawing6; names that
		// fail to load are skipped, and the view opens on the last one.
		int n = 0;
		foreach (Email e in Email.emails) {
			n += e.type == EmailType.gift ? 3 : 0;
		}
		List<Texture2D> list = new List<Texture2D> ();
		for (int i = 1; i <= n; i++) {
			Texture2D tex = Resources.Load ("Drawings/drawing" + i) as Texture2D;
			if (tex != null) {
				list.Add (tex);
			}
		}
		drawings = list.ToArray ();
		nDrawings = drawings.Length;
		drawingIndex = nDrawings - 1;
		Global.mainState = MainState.backmenu;
		state = MenuState.drawings;
	}

	/// <summary>
	/// The empty postcard's pickup: a card to write.
	/// </summary>
	public void OpenPostcardEditor ()
	{
		postcard = new Postcard ();
		postcard.writable = true;
		postcard.senderName = Steam.GetUserName ();
		postcard.Show ();
		postcardEditing = true;
	}

	void WindowPostcard ()
	{
		PostcardCoords pc = postcardCoords;
		// A received postcard is shown when postcardsIndex points into the list, and otherwise the
		// card being written.
		Postcard card = postcardsIndex >= 0 ? postcards [postcardsIndex] : postcard;
		GUILayout.BeginArea (new Rect (pc.textX, pc.textY, pc.textW, pc.textH));
		if (postcardEditing) {
			card.text = LayoutTextField (card.text, 300, UISize.medium, GUILayout.Height (pc.textH));
		} else {
			LayoutLabel (card.text, UISize.medium);
		}
		GUILayout.EndArea ();
		if (postcardEditing) {
			GUILayout.BeginArea (new Rect (pc.linesX, pc.textY, windowRectLargeMenu.width - pc.linesX, pc.senderY - pc.textY));
			// A spare Postcard is used only to get the label text for each receiver type.
			Postcard type = new Postcard ();
			type.writable = true;
			foreach (ReceiverType t in System.Enum.GetValues (typeof(ReceiverType))) {
				type.receiverType = t;
				if (t != ReceiverType.none && LayoutToggle (card.receiverType == t, type.GetReceiverTypeText (string.Empty)) && card.receiverType != t) {
					card.receiverType = t;
					// Switching the receiver type moves focus to the receiver field named below.
					GUI.FocusControl ("Receiver");
				}
			}
			GUILayout.Space (RelY (0.03f));
			if (card.receiverType == ReceiverType.email) {
				GUI.SetNextControlName ("Receiver");
				card.receiverEmail = Utils.FilterEmail (LayoutTextField (card.receiverEmail, 60, UISize.small));
			}
			if (card.receiverType == ReceiverType.player_id) {
				GUI.SetNextControlName ("Receiver");
				// Text that is not a number leaves receiverId at 0, which then shows as an empty
				// field.
				int.TryParse (LayoutTextField (card.receiverId > 0 ? card.receiverId.ToString () : string.Empty, 9, UISize.small), out card.receiverId);
				// The friends Steam knows, to pick from.
				foreach (string friend in Database.friends) {
					if (LayoutButton (friend, UISize.small)) {
						int.TryParse (friend, out card.receiverId);
					}
				}
			}
			GUILayout.EndArea ();
		} else {
			PostcardLabel (pc.linesX, pc.line1Y, Text.Get ("MENUPOSTCARD_TO") + " " + card.GetReceiverTypeText ("???"));
			PostcardLabel (pc.linesX, pc.line2Y, card.receiverType == ReceiverType.email ? card.receiverEmail : card.receiverName);
			PostcardLabel (pc.senderX, pc.senderY, Text.Get ("MENUPOSTCARD_FROM") + " " + card.senderName);
		}
		GUILayout.BeginArea (new Rect (pc.linesX, pc.senderY, windowRectLargeMenu.width - pc.linesX, RelY (0.1f)));
		GUILayout.BeginHorizontal ();
		// Previous and Next appear only while browsing the list, and only where a card exists in
		// that direction.
		if (postcardsIndex > 0 && LayoutButton (Text.Get ("MENUPARCEL_PREVIOUS"), UISize.medium)) {
			postcardsIndex--;
		}
		if (postcardsIndex >= 0 && postcardsIndex < postcards.Count - 1 && LayoutButton (Text.Get ("MENUPARCEL_NEXT"), UISize.medium)) {
			postcardsIndex++;
		}
		if (postcardEditing) {
			// Send stays a disabled label until the card is filled.
			if (!card.IsFilled ()) {
				LayoutLabel (Text.Get ("MENUPOSTCARD_SEND"), UISize.medium, UIStyle.disabled);
			} else if (LayoutButton (Text.Get ("MENUPOSTCARD_SEND"), UISize.medium)) {
				card.Send ();
				Back ();
			}
		}
		if (LayoutButton (Text.Get ("GENERIC_BACK"), UISize.medium, UIStyle.back)) {
			Back ();
		}
		GUILayout.EndHorizontal ();
		GUILayout.EndArea ();
	}

	void PostcardLabel (int x, int y, string text)
	{
		GUILayout.BeginArea (new Rect (x, y, windowRectLargeMenu.width - x, RelY (0.1f)));
		LayoutLabel (text, UISize.medium);
		GUILayout.EndArea ();
	}

	/// <summary>
	/// The upgrades console: each upgrade with its cost, bought when the caps cover it.
	/// </summary>
	void WindowUpgrades ()
	{
		LayoutLabel (Text.Get ("MENUUPGRADES_TITLE"), UISize.large, UIStyle.header);
		LayoutLabel (Text.Get ("MENUUPGRADES_CAPS", Global.player.caps.ToString ()), UISize.medium);
		scrollPos = GUILayout.BeginScrollView (scrollPos);
		foreach (Upgrade u in Upgrades.upgrades) {
			string note = Text.Get ("MENUUPGRADES_COST", u.cost.ToString ());
			if (u.state == UpgradeState.installed) {
				note = Text.Get ("MENUUPGRADES_INSTALLED");
			} else if (u.state == UpgradeState.unavailable) {
				note = Text.Get ("MENUUPGRADES_UNAVAILABLE");
			}
			GUILayout.BeginHorizontal ();
			// An upgrade is a button only when it is available and the player's caps cover its
			// cost; otherwise its name is a label in the highlight style if installed, and in the
			// disabled style if not.
			if (u.state != UpgradeState.available || Global.player.caps < u.cost) {
				LayoutLabel (u.name, UISize.small, u.state == UpgradeState.installed ? UIStyle.highlight : UIStyle.disabled);
			} else if (LayoutButton (u.name, u.desc, UISize.small)) {
				u.Buy ();
			}
			LayoutLabel (note, UISize.small);
			GUILayout.EndHorizontal ();
			LayoutLabel ("   " + u.desc, UISize.small);
		}
		GUILayout.EndScrollView ();
		if (LayoutButton (Text.Get ("GENERIC_BACK"), UISize.medium, UIStyle.back)) {
			Back ();
		}
	}

	/// <summary>
	/// Linear search by nr that skips entries that are not collectibles; it returns the position,
	/// or -1 if there is none.
	/// </summary>
	int FindCollectible (List<ObjectIntPair> list, int nr)
	{
		for (int i = 0; i < list.Count; i++) {
			Collectible c = list [i].ob as Collectible;
			if (c != null && c.nr == nr) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// The screens drawn in windowRectLargeMenu.
	/// </summary>
	public bool IsLargeMenu ()
	{
		return state == MenuState.result_newcargo || state == MenuState.result_progress || state == MenuState.result_rewards || state == MenuState.shop;
	}

}

/*
 * Stand-in for the native Steam client library (libCC_Steam), with the entry points src/Steam.cs
 * imports. No Steam client is involved: the logged-in user's id and name come from the environment
 * (STEAM_USER_ID, STEAM_USER_NAME; init fails when no user id is set), the friends' ids from
 * STEAM_FRIENDS (separated by commas), and achievements, stats and saves are written to stdout.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

static int inited = 0;

/* 2 is the only result Steam.Init counts as success; with no user logged in it gives 0. */
int Steam_Init(void)
{
	const char *s = getenv("STEAM_USER_ID");
	inited = s && *s;
	return inited ? 2 : 0;
}

void Steam_Outit(void)
{
	inited = 0;
}

uint64_t Steam_GetUserID(void)
{
	const char *s = getenv("STEAM_USER_ID");
	return (s && *s) ? strtoull(s, NULL, 10) : 1000;
}

/* A session ticket, made from the user id and the time of the call. */
const char *Steam_GetTicket(void)
{
	static char ticket[64];
	snprintf(ticket, sizeof ticket, "%016llx%08lx", (unsigned long long)Steam_GetUserID(), (unsigned long)time(NULL));
	return ticket;
}

const char *Steam_GetUserName(void)
{
	const char *s = getenv("STEAM_USER_NAME");
	return s ? s : "player";
}

int Steam_GetNFriends(void)
{
	const char *s = getenv("STEAM_FRIENDS");
	int n = (s && *s) ? 1 : 0;
	for (; s && *s; s++) n += *s == ',';
	return n;
}

uint64_t Steam_GetFriend(int i)
{
	const char *s = getenv("STEAM_FRIENDS");
	while (s && i-- > 0 && (s = strchr(s, ','))) s++;
	return s ? strtoull(s, NULL, 10) : 0;
}

void Steam_SetAchievement(int achievement_nr)
{
	printf("steam: achievement %d\n", achievement_nr);
	fflush(stdout);
}

void Steam_AddStat(int stat_nr, int inc)
{
	printf("steam: stat %d %+d\n", stat_nr, inc);
	fflush(stdout);
}

/* Returns 1 while initialised, 0 otherwise. */
int Steam_Update(void)
{
	return inited;
}

void Steam_Save(void)
{
	printf("steam: save\n");
	fflush(stdout);
}

/* int, not C bool: the C# side marshals its bool return as a 4-byte BOOL. */
int Steam_ClearStats(void)
{
	printf("steam: clear stats\n");
	fflush(stdout);
	return 1;
}

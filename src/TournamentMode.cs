/*
 * Static tournament state that outlives scene loads: the chosen map list, the index of the next
 * map, four score slots and the active, shop-done and finished flags. TransitionScene fills the
 * maps and starts the run. The shop timer advances the map index and marks the tournament
 * finished. The placement screens read the scores and the finished flag to pick the next scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class TournamentMode{
    private const int playerSize = 4;


    
    /// <summary>
    /// Scores are indexed 0 to 3, and the placement screens read index i as player i + 1.
    /// </summary>
    private static int[] scoreList = new int[playerSize];

    private static bool beenShop = false;
    private static bool increaseMapNumber = false;
    private static bool tournamentMode  = false;
    private static List<int> tournamentModeList;
    private static int newMap;
    private static int mapCount = 0;
    private static List<string> maps;
    private static bool TournamentDone = false;
    private static int currentMapBeingPlayed = 0;

    public static int GetMapNumberBeingPlayed {
                                                get { return currentMapBeingPlayed; }

    }
    public static bool getTorunametStatus{
                        get {
                            return TournamentDone;
                        }
    }
    public static void TournamentisDone() {
        TournamentDone = true;
    }
    /// <summary>
    /// Clears the finished flag, the map list and the index, but not the scores or the Activate
    /// flag; StartTournament resets the scores separately.
    /// </summary>
    public static void ResetTournamentisDone()
    {
        TournamentDone = false;
        currentMapBeingPlayed = 0;
        if (maps != null)
        {
            maps.Clear();
        }
        mapCount = 0;
    }
    public static string NextMap {
                                    get {
                                            // Returns "MainMenu" once the index reaches the map
                                            // count, for example index 4 with 4 maps. AddMap must
                                            // have filled the list first, because the list is
                                            // dereferenced here.
                                            if (currentMapBeingPlayed == maps.Count) {
                                                return "MainMenu"; ;
                                            }

                                            return maps[currentMapBeingPlayed];
                                        }
                                }

    public static int SetMapNumberBeingPlayed { 
                                                set {
                                                        // The setter adds its value instead of assigning it,
                                                        // so setting 1 advances the index by one. Only
                                                        // ResetTournamentisDone returns it to 0.
                                                        currentMapBeingPlayed += value;
                                                    }
                                                
                                                }
    public static bool Activate{
						    get 
							{
							return tournamentMode;
						    }
							set
							{ 
								tournamentMode = value;
							}
	}

    public static bool IncreaseMapNumberCall {
						    get 
							{
							return increaseMapNumber;
						    }
							set
							{ 
							increaseMapNumber = value;
							}
	}

    public static bool ShopDone
    {
        get
        {
            return beenShop;
        }
        set
        {
            beenShop = value;
        }
    }

    public static List<string> Maps{
                                    get{
                                            return maps;
                                        }
                                    private set{
                                                maps = value;
                                            }
                                }
    public static int MapCount { get => mapCount; set => mapCount = value; }

    public static void AddMap(string sceneName)
    {
        // The list is created on first use, so AddMap works whether or not a reset has run.
        if (maps == null)
        {
            maps = new List<string>();
        }

        maps.Add(sceneName);
        mapCount += 1;
    }
    public static void AddMap(string[] sceneName)
    {
        for (int i = 0; i < sceneName.Length; i++)
        {
            AddMap(sceneName[i]);
        }
    }
    public static int GetScore(int index) {
        return scoreList[index]; 
    }
    public static void ChangeScore(int index, int score) {
        // Adds to the running total rather than replacing it, and an index outside 0 to 3 throws
        // IndexOutOfRangeException.
        scoreList[index] += score;
    }
    public static void ResetAllScore(){
        for (int i = 0; i < scoreList.Length; i++)
        {
            scoreList[i] = 0;
        }
    }
}

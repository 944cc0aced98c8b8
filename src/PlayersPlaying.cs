using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static state shared by every scene; it lives for the whole run, so values carry across scene
/// loads until something resets them.
/// </summary>
public static class PlayersPlaying {
    private static int playersAlive = 0;
    private static int currentAmountofPlayers = 0;
    private static bool OnetimeUsed = false;
    private static bool MenuLoadingScreen = true;
    /// <summary>
    /// Each of these three maps is keyed by player number 1 to 4 once SetFalse has run; before
    /// that, the lookups in SetActivePlayer throw.
    /// </summary>
    private static Dictionary<int, bool> ActiveList = new Dictionary<int, bool>();
    private static Dictionary<int, bool> StopSpamList = new Dictionary<int, bool>();
    private static Dictionary<int, bool> ImageList = new Dictionary<int, bool>();



    /***
     * Get/Sets for the number of players still alive on the map.
     * 
     ***/

    public static bool GetMenuLoadingScreen { get { return MenuLoadingScreen; } }
    public static int PlayersAlive {
                                            get { return playersAlive; }
											set

         
                                                { playersAlive = value;
                                                Debug.Log("Players alive: " + playersAlive);
                                                  }
          
                                        
    }
    /// <summary>
    /// Sets the alive count back to the number of joined players, so every joined player counts as
    /// alive again for the next map.
    /// </summary>
    public static void ResetPlayersAlive(){playersAlive = currentAmountofPlayers;}
     public static bool SetMenuLoadingScreen {set
                                            {   MenuLoadingScreen = value;
                                                Debug.Log("Currentamount: " + currentAmountofPlayers);
                                            } }

    public static bool LookatOnetimeUsed {
                     
                                            
                                             
                                            get { return OnetimeUsed; }
											set { OnetimeUsed = value; }


    }

    /// <summary>
    /// Dictionary.Add throws on an existing key, so this must run exactly once per run; a second
    /// call throws ArgumentException.
    /// </summary>
    public static void SetFalse() {
        ActiveList.Add(1, false);
        ActiveList.Add(2, false);
        ActiveList.Add(3, false);
        ActiveList.Add(4, false);
        ImageList.Add(1, false);
        ImageList.Add(2, false);
        ImageList.Add(3, false);
        ImageList.Add(4, false);
        StopSpamList.Add(1, false);
        StopSpamList.Add(2, false);
        StopSpamList.Add(3, false);
        StopSpamList.Add(4, false);
    }

    public static void StopSpam(int PlayerNumber) {
    }

    /**
     * public function to set player 1,2,3,4 as wether they are active or not. active in this case means they are asigned to a controller. If they are asigned to a controller then they will still be shown as active even if the controller that is asigned to the player is unplugged/turned off. This is done because it would be rather tedious to have to register controllers multiple times.
     */
    public static void SetActivePlayer(int PlayerNumber) {
        // Indexing throws KeyNotFoundException for a number outside 1 to 4 or before SetFalse has
        // run.
        if (!ActiveList[PlayerNumber])
        {
            GameLogger.WriteStory("Player " + PlayerNumber + " connected", "Signed in and is able to play.");
        }
        // Remove then Add overwrites the entry; assigning by indexer would do the same.
        ActiveList.Remove(PlayerNumber);
        ActiveList.Add(PlayerNumber, true);
        ImageList.Remove(PlayerNumber);
        ImageList.Add(PlayerNumber, true);
        // StopSpamList makes repeated calls for the same player count them only once toward
        // currentAmountofPlayers, so pressing join again does not inflate the alive count.
        if (!StopSpamList[PlayerNumber]) {
            currentAmountofPlayers += 1;
            StopSpamList[PlayerNumber] = true;
        }
    }

    /// <summary>
    /// Returns false, with a log, for an unknown player number instead of throwing.
    /// </summary>
    public static bool GetImageActive(int PlayerNumber) {



        if (!ImageList.ContainsKey(PlayerNumber))
        {
            Debug.Log("hey! this played id is no good! " + PlayerNumber);
            return false;
        }
        bool TemporaryBoolforThisDumbShitFunction = ImageList[PlayerNumber];
        if (TemporaryBoolforThisDumbShitFunction)
        {
            return true;
        }
        else {
            return false;
        }



    }
    
    /** 
     * Get-Function to acess the list that tells if players are asigned to controllers or not.
     */ 
      public static bool GetPlayerActive(int PlayerNumber){



        // Unknown player numbers, including 0, return false here, which callers looping from 0
        // rely on.
        if (!ActiveList.ContainsKey(PlayerNumber))
        {
            Debug.Log("hey! this played id is no good! " + PlayerNumber);
            return false;
        }
        bool TemporaryBoolforThisDumbShitFunction = ActiveList[PlayerNumber];
        if (TemporaryBoolforThisDumbShitFunction)
        {
            return true;
        }
        else {
            return false;
        }



        }

}

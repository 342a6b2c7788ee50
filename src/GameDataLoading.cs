/*
 * Loads the game's data at start in a fixed order, all through one JsonParser created first. The
 * order is: the probability table, the metadata, a level table written inline, any pending in-app
 * transactions, and then the saved game state. Each of these except the level table is read from a
 * file under the documents path. File.ReadAllText throws when a file is missing, and that stops
 * every step after it.
 */
using UnityScript.Lang;
using System;
using UnityEngine;
using Boo.Lang.Runtime;

using System.IO;

using bb.api;
using bb.data;

using bb.util;
using bb.impl;
[Serializable]
public class GameDataLoading : MonoBehaviour
{
	private NetworkHandler networkHandlerScript;
	private JsonParser parser;
	
	public virtual void Start ()
    {
        parser = new JsonParser();
	    if(Constants.DEBUG)Debug.Log ("WelcomeScreen- Game Launch In process");
	    // The level table is a literal JSON string with four levels whose requiredXP rises 25, 65,
	    // 115, 175. It is parsed only after the metadata.
	    string levelJson= "{\"level\":[{ "+
	    										"\"requiredXP\": 25," +
	    										"\"levelNo\": 1,"+
	    		"\"rewardType\": \"11,0\"," +
	    		"\"maxCoinsDrop\": 4," +
	    		"\"regenLimit\": 35," +
	    		"\"regenTime\": 543521" +
	    		"}, {" +
	    		"\"requiredXP\": 65," +
	    		"\"levelNo\": 2,"+
	    		"\"rewardType\": \"10,0\"," +
	    		"\"maxCoinsDrop\": 4," +
	    		"\"regenLimit\": 35," +
	    		"\"regenTime\": 543521" +
	    		"}, {" +
	    		"\"requiredXP\": 115," +
	    		"\"levelNo\": 3,"+
	    		"\"rewardType\": \"12,0\"," +
	    		"\"maxCoinsDrop\": 4," +
	    		"\"regenLimit\": 35," +
	    		"\"regenTime\": 543521" +
	    		"}, {" +
	    		"\"requiredXP\": 175," +
	    		"\"levelNo\": 4,"+
	    		"\"rewardType\": \"2,0\"," +
	    		"\"maxCoinsDrop\": 4," +
	    		"\"regenLimit\": 35," +
	    		"\"regenTime\": 543521" +
	    		"}]}";
        
	   	
	   
        string path = Utility.GetDocumentPath("config.txt");
        string configData = File.ReadAllText(path);
	   	if(Constants.DEBUG)Debug.Log( "config data read from file in Data LOading: " + configData ); 
       	parser.ParseProbabilityTable(configData);
       
       	
	    
	    path = Utility.GetDocumentPath("metadata.txt");
        string metadataContents = File.ReadAllText(path);
	   	parser.ParseMetaData(metadataContents);
	   	if(Constants.DEBUG)Debug.Log ("metadata Parsed");
        
	   	parser.parseLevelJson(levelJson);
	    
        
        // Fetch data from inapp
        path = Utility.GetDocumentPath("inapp.txt");
        string inapp = File.ReadAllText(path);
        // An empty inapp.txt means no pending transactions, so the transaction parser is skipped.
        // A missing file still throws on the line above.
        if(inapp.Length > 0)
		    parser.parseTransaction(inapp);
        
        path = Utility.GetDocumentPath("game.txt");
        string gameData = File.ReadAllText(path);
        // The game state is parsed last, after every other table has been loaded.
        parser.ParseGameState(gameData);
        if(Constants.DEBUG)Debug.Log ("Game State Parsed");
	}
	
}

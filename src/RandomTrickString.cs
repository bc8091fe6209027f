/*
 * Static pickers that each return one random adjective from a fixed tier list (low, medium, large,
 * huge, monster), followed by a single space. Random.Range with int bounds excludes the upper
 * bound, so any entry of a list can be picked and the index never runs past its end.
 */
using System;
using UnityEngine;

public class RandomTrickString : MonoBehaviour
{	
    public static string RandomWordStringLow()
    {
        // The array is built again on every call.
        string[] randWord = new string[] { 
            "meh",
            "acceptable",
            "space-cadet",
            "tiny",
            "mini"
        };

        string result = String.Empty;
        // Range(0, 5) yields an index from 0 to 4, all equally likely.
        result += randWord[UnityEngine.Random.Range(0, randWord.Length)] + " ";

        return result;
    }

    public static string RandomWordStringMedium()
    {
        string[] randWord = new string[] { 
            "alright",
            "surf-style",
            "decent",
            "acceptable",
        };
        
        string result = String.Empty;
        result += randWord[UnityEngine.Random.Range(0, randWord.Length)] + " ";
        
        return result;
    }

    public static string RandomWordStringLarge()
    {
        string[] randWord = new string[] { 
            "mad-decent",
            "steezy",
            "fly",
            "fabulous",
        };

        string result = String.Empty;
        result += randWord[UnityEngine.Random.Range(0, randWord.Length)] + " ";

        return result;
    }
	
	public static string RandomWordStringHuge()
    {
        string[] randWord = new string[] { 
            "huge",
            "mad-steezy",
            "breathtaking",
            "magnificent",
            "marvelous",
        };

        string result = String.Empty;
        result += randWord[UnityEngine.Random.Range(0, randWord.Length)] + " ";

        return result;
    }

    public static string RandomWordStringMonster()
    {
        // Entries are returned as written, symbols included.
        string[] randWord = new string[] { 
            "holy $%##",
            "wow",
            "gruesome",
            "#swag",
            "nail-biting",
            "kip-approved"
        };

        string result = String.Empty;
        result += randWord[UnityEngine.Random.Range(0, randWord.Length)] + " ";

        return result;
    }

}

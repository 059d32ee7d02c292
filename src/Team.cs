/*
 * Describes one selectable team: four attribute ratings, an icon, a name, a colour and, when the
 * store has a good with the same name, that good's item id. Ratings become values in two ways:
 * divided by five for slider positions, or mapped linearly into each attribute's min-max range for
 * play. The static overload applies the same mapping to any given scale.
 */
using UnityEngine;
using System.Collections.Generic;

public class Team 
{	
	/// <summary>
	/// Range affects only the inspector; ratings passed to the constructor are not clamped.
	/// </summary>
	[UnityEngine.Range(1, 5)]
	public int weightScale;		
	[UnityEngine.Range(1, 5)]
	public int powerScale;	
	[UnityEngine.Range(1, 5)]
	public int frictionScale;	
	[UnityEngine.Range(0, 5)]
	public int spinScale;	
	public int attribID; 
	
	public GameObject teamIcon;
	
	//soomla 
	public string teamName;
	public Color teamColor;
	public string soomlaItemId;
	
	public Team(int attribID, int weightScale, int powerScale, int frictionScale, int spinScale, 
		GameObject teamIcon, string teamName, Color teamColor)
	{						
		this.attribID = attribID;
		this.weightScale = weightScale;
		this.powerScale = powerScale;
		this.frictionScale = frictionScale;
		this.spinScale = spinScale;
		this.teamIcon = teamIcon;
		this.teamColor = teamColor;		
		// Finds a store good by display name; if none matches, soomlaItemId stays null, and the
		// name is kept either way.
		Soomla.Store.LifetimeVG team = (Soomla.Store.LifetimeVG)Soomla.Store.StoreInfo.Goods.Find(
			delegate(Soomla.Store.VirtualGood i){return i.Name == teamName;});				
		if(team != null)
		{
			soomlaItemId = team.ItemId;
			this.teamName = teamName;
		}		
		else
			this.teamName	= teamName;
	}	 
	
	/// <summary>
	/// Bounds for the mapping: a scale of 0 gives the minimum and 5 gives the maximum.
	/// </summary>
	public static float minWeight = 1f;
	public static float maxWeight = 1.4f;
	public static float minPower = 0.9f;
	public static float maxPower = 1.3f;
	public static float minFriction = 1f;
	public static float maxFriction = 4f;
	public static float minSpin = 1f;
	public static float maxSpin = 4f;
	/// <summary>
	/// The top rating, used as the divisor by every conversion.
	/// </summary>
	private static int maxRange = 5;
	
	/// <summary>
	/// Slider position in 0 to 1: a weight of 2 gives 0.4; an unknown name gives 0.
	/// </summary>
	public float GetScaledAttributeValue(string attribName)
	{
		float attributeValue = 0f;	
		switch(attribName)
		{
		case "weight":			
			attributeValue = (float) weightScale / maxRange;
			break;
		case "power":			
			attributeValue = (float) powerScale / maxRange;
			break;
		case "friction":			
			attributeValue = (float) frictionScale / maxRange;
			break;
		case "spin":			
			attributeValue = (float) spinScale / maxRange;
			break;
		}	
		return attributeValue;
	}
	
	/// <summary>
	/// Linear map into the attribute's range: power 3 gives 0.9 + 0.4 * 3 / 5 = 1.14, and a rating
	/// of 1 lands one fifth above the minimum. An unknown name gives 0.
	/// </summary>
	public float GetAttributeValue(string attribName)
	{
		float attributeValue = 0f;	
		switch(attribName)
		{
		case "weight":			
			attributeValue = minWeight + 
				(maxWeight - minWeight) * weightScale / maxRange;			
			break;
		case "friction":				
			attributeValue = minFriction + 
				(maxFriction - minFriction) * frictionScale / maxRange;		
			break;
		case "power":						
			attributeValue = minPower + 
				(maxPower - minPower) * powerScale / maxRange;
			break;
		case "spin":						
			attributeValue = minSpin + 
				(maxSpin - minSpin) * spinScale / maxRange;
			break;
		}	
		return attributeValue;
	}
	
	/// <summary>
	/// Same mapping for a given scale, which may be fractional: friction 2.5 gives 1 + 3 * 2.5 / 5
	/// = 2.5.
	/// </summary>
	public static float GetAttributeValue(string attribName, float scale)
	{
		float attributeValue = 0f;	
		switch(attribName)
		{
		case "weight":			
			attributeValue = minWeight + 
				(maxWeight - minWeight) * scale / maxRange;			
			break;
		case "friction":				
			attributeValue = minFriction + 
				(maxFriction - minFriction) * scale / maxRange;		
			break;
		case "power":						
			attributeValue = minPower + 
				(maxPower - minPower) * scale / maxRange;
			break;
		case "spin":						
			attributeValue = minSpin + 
				(maxSpin - minSpin) * scale / maxRange;
			break;
		}	
		return attributeValue;
	}
	
	//hard coded dicts for soomla
	static private Dictionary<string, int> teamNameIndices = new Dictionary<string, int>()
    {
    	{"Blue Team", 0},
    	{"Great Green", 1},  
        {"Purple Passion", 2}, 
        {"Ruthless Red", 3}, 
        {"Orange Momentum", 4},
    };	
	
	/// <summary>
	/// Maps store product names to team slots 0 to 5.
	/// </summary>
	static private Dictionary<string, int> productNameIndices = new Dictionary<string, int>()
    {
    	{"Blue Product", 0}, //old names
        {"Green Product", 1},
        {"Purple Product", 2},
        {"Red Product", 3},
        {"Orange Product", 4},
        {"Yellow Product", 5}
    };
    
    /// <summary>
    /// Maps store item ids to slots 0 to 5; these are the ids TeamList looks up.
    /// </summary>
    static private Dictionary<string, int> itemIdIndices = new Dictionary<string, int>()
    {
    	{"blue_team", 0},
    	{"green_team", 1},
    	{"purple_team", 2}, 
        {"red_team", 3}, 
        {"orange_team", 4},
        {"ultra_team", 5}
    };    
}

/*
 * Fills the leaderboard table. Start adds the player's own stats to GameManager's rankings and
 * animates the rows in only when there is more than one entry. If Facebook is logged in, it posts
 * the player's score. When that post returns, it fetches the app's scores, adds each user to the
 * rankings, sorts them and redraws the table. ShowRankings flips the old rows away one at a time,
 * then adds up to five new rows, one per second.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Facebook;

public class LBManager : MonoBehaviour
{
	private GameController gameController;
	public  GameObject LBTableRow;
	public 	GameObject FBButton;
	public 	Stats myStatsM; 
	private GameObject LBTable;
	
	void Start ()
	{
		//append my stats to the rankings
		GameManager.AddToRankings(myStatsM);
		LBTable = GameObject.FindGameObjectWithTag("StatsTable");	
		// Lays out the rows already under the table before any are replaced.
		LBTable.GetComponent<UITable>().Reposition();							
		if(GameManager.GetRankings().Count > 1)
			StartCoroutine(ShowRankings());
		if(FB.IsLoggedIn)			
		{
			PublishScoreToFB();
			// The Facebook button is hidden because the player is already logged in.
			FBButton.transform.localScale = Vector3.zero;
		}
	}
	
	//send data to FB
	public void PublishScoreToFB()
	{
		WWWForm scoreForm = new WWWForm();
		scoreForm.AddField("score", myStatsM.overallScore.ToString());		
		FB.API("/me/scores", Facebook.HttpMethod.POST, PublishScoresCallback, scoreForm);	
	}
	
	private void PublishScoresCallback(FBResult response)
	{
		Debug.Log(response.Text);
		// The app's scores are read only after the post's callback, so the read follows the post.
		FB.API(FB.AppId + "/scores",  Facebook.HttpMethod.GET, ShowRankingCallback);							
	}
	
	private void ShowRankingCallback(FBResult response)
	{		
		Debug.Log(response.Text);
		// Expects a data array whose entries hold a user object with a name and a score; if
		// parsing fails or data is missing, the rankings stay unchanged.
		var dict = Facebook.MiniJSON.Json.Deserialize(response.Text) as Dictionary<string, object>;
		object scores;		
		if (dict != null && dict.TryGetValue ("data", out scores))
		{								
			foreach(object score in (List<object>) scores)
			{
				var entry = (Dictionary<string, object>) score;
				var user = (Dictionary<string, object>) entry["user"];				
				string userName = (string) user["name"];					
				// Convert.ToInt32 accepts whichever numeric type the parser produced.
				int userScore = Convert.ToInt32(entry["score"]);	
				GameManager.AddToRankings(new Stats(userName, userScore));								
			}
			GameManager.SortRankings();						
			// Started by name here; the coroutine clears the old rows before it draws the sorted
			// list.
			StartCoroutine("ShowRankings");						
		}
	}				
	
	IEnumerator ShowRankings()
	{		
		// Each old row turns 90 degrees about X over half a second and is destroyed a second
		// later, before the next row starts.
		GameObject[] children = LBTable.GetChildrenWithTag("TableRow");
		for(int i=0; i<children.Length; i++)
		{	
			TweenRotation.Begin(children[i], 0.5f, Quaternion.Euler(90, 0, 0));
			yield return new WaitForSeconds(1);
			Destroy(children[i]);		
		}
		
		//create table rows
		List<Stats> ranking = GameManager.GetRankings();
		// At most five rows are drawn; with fewer rankings the limit drops to the count, so three
		// entries draw three rows.
		int limit = 5;
		if(ranking.Count == 0)
		{
			//no score yet
			GameObject tr1 = NGUITools.AddChild(LBTable, LBTableRow);
			LBTable.GetComponent<UITable>().Reposition();					
			// Each row starts edge-on at 90 degrees about X and tweens flat, so it appears to flip
			// in.
			tr1.transform.rotation = Quaternion.Euler(90, 0, 0);				  	
			UILabel name1 = tr1.GetChildWithName("2Name").GetComponent< UILabel > ();	  
			name1.text = "None of your friends are playing!!!";
			TweenRotation.Begin(tr1, 0.5f, Quaternion.Euler(0, 0, 0));			
			//second row
			GameObject tr2 = NGUITools.AddChild(LBTable, LBTableRow);
			LBTable.GetComponent<UITable>().Reposition();				
			tr2.transform.rotation = Quaternion.Euler(90, 0, 0);				  	
			UILabel name2 = tr2.GetChildWithName("2Name").GetComponent< UILabel > ();	  
			name2.text = "invite your friends and compete...";
			TweenRotation.Begin(tr2, 0.5f, Quaternion.Euler(0, 0, 0));
			yield return null;
		}
		else if(ranking.Count < limit) //display as many scores as player has in fb
			limit = ranking.Count;
		
		for(int j=0; j<limit; j++)
		{						
			// A row is skipped only when it is the player's own entry and the player is still
			// named Player1; the rank stays j+1, so with rankings Player1 then Ann, Ann is shown
			// as 2nd.
			if(ranking[j].name != myStatsM.name || myStatsM.name != "Player1")
			{
				GameObject tr = NGUITools.AddChild(LBTable, LBTableRow);
				LBTable.GetComponent<UITable>().Reposition();				
				tr.transform.rotation = Quaternion.Euler(90, 0, 0);				  	
				UILabel rank = tr.GetChildWithName("1Rank").GetComponent< UILabel > ();
				UILabel name = tr.GetChildWithName("2Name").GetComponent< UILabel > ();
				UILabel score = tr.GetChildWithName("3Score").GetComponent< UILabel > ();			  
				rank.text = GetRank(j+1);
				name.text = ranking[j].name;
				score.text = ranking[j].overallScore.ToString();
				TweenRotation.Begin(tr, 0.5f, Quaternion.Euler(0, 0, 0));
				yield return new WaitForSeconds(1);
			}
		}
	}
	
	/// <summary>
	/// Builds the ordinal from the last digit only: 1 gives 1st, 3 gives 3rd and 4 gives 4th; the
	/// table asks only for ranks 1 to 5.
	/// </summary>
	private string GetRank(int rankNum)
	{
		int r = rankNum%10;
		string rank = string.Empty;
		switch(r)
		{
		case 1:
			rank = "1st";
			break;
		case 2:
			rank = "2nd";
			break;
		case 3:
			rank = "3rd";
			break;
		default:
			rank = r + "th";
			break;
		}		
		return rank;
	}		
}

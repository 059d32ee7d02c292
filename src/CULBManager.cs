/*
 * Fills a leaderboard table with friends' scores. On Start, if the user is logged in to Facebook,
 * it hides the login button and sends the local overall score through
 * ChopUPProfileManager.UpdateScore. The manager's static OnScoresFetched event then hands the
 * reply to ShowRankingAndLB. That method rebuilds GameManager's shared ranking list and starts the
 * ShowRankings coroutine, which flips old rows away and adds new ones, pausing one second per row.
 */
using UnityEngine;
using System.Collections;


public class CULBManager : MonoBehaviour {
	/// <summary>
	/// limit caps how many rows ShowRankings adds, however long the ranking list is.
	/// </summary>
	[HideInInspector]
	public const int limit = 5;
	private int playerRank;
	public GameObject LBTableRow;
	private GameObject LBTable;
	public GameObject FBButton;
	public Stats myStatsM;
	/// <summary>
	/// offset is added to each row's position to give its shown rank, so an offset of 5 makes the
	/// first row read 6th. ShowRankingAndLB sets it back to prevOffset when the reply has no rows.
	/// </summary>
	[HideInInspector]
	public int offset;
	[HideInInspector]
	public int prevOffset;

	void Awake()
	{
		// Subscribed in Awake, before Start sends the score, so the reply has a listener.
		// OnDestroy removes it so the static event holds no reference to a destroyed table.
		ChopUPProfileManager.OnScoresFetched += ShowRankingAndLB;
	}

	void OnDestroy()
	{
		ChopUPProfileManager.OnScoresFetched -= ShowRankingAndLB; 
	}

	// Use this for initialization
	void Start () 
	{
		LBTable = GameObject.FindGameObjectWithTag(Tags.statsTable);
		LBTable.GetComponent<UITable>().Reposition();
		// Without a Facebook login nothing is fetched, and the button keeps its scale.
		if(FB.IsLoggedIn)
		{
			FBButton.transform.localScale = Vector3.zero;
			Debug.Log ("Starting call to fetch ranking and scores");
			Stats myStats = new Stats(UserProfile.GetUserName());
			// UpdateScore runs as a coroutine on this component, and its reply comes back through
			// OnScoresFetched.
			StartCoroutine(ChopUPProfileManager.Instance.UpdateScore(myStats.overallScore,true));

		}
	}

	/// <summary>
	/// Expects a "leaderboard" list whose rows hold a name string at index 0 and a score string at
	/// index 1, plus a numeric "rank".
	/// </summary>
	public void ShowRankingAndLB(JSONObject response)
	{
		System.Collections.Generic.List<JSONObject> list = response["leaderboard"].list;
		if(list.Count>0)
		{
			GameManager.ClearRankings();
			playerRank = (int)response["rank"].n;
			Debug.Log("list:"+list.ToString());
			foreach(JSONObject row in list)
			{
				Debug.Log("row:"+row.ToString());
				// Scores arrive as strings and are parsed with Convert.ToInt32, which throws on
				// non-numeric text. AddToRankings replaces any equal entry already in the list.
				GameManager.AddToRankings(new Stats(row[0].str, System.Convert.ToInt32(row[1].str)));
			}
			// Sorting comes before display because ShowRankings takes the first entries in list
			// order.
			GameManager.SortRankings();
			StartCoroutine("ShowRankings");
		}
		else
		{
			//No friends have played. Ask him to share and play.
			offset = prevOffset;
		}
	}

	IEnumerator ShowRankings ()
	{
		//remove old rows and rankings
		GameObject [] children = LBTable.GetChildrenWithTag(Tags.tableRow);
		// Each old row gets a half-second flip onto its edge and a one-second wait before it is
		// destroyed, so clearing three rows takes three seconds before any new row appears.
		for(int i = 0; i < children.Length; i++)
		{
			TweenRotation.Begin(children[i], 0.5f, Quaternion.Euler(90,0,0));
			yield return new WaitForSeconds(1f);
			Destroy(children[i]);
		}

		System.Collections.Generic.List<Stats> ranking = GameManager.GetRankings();
		UILabel rankingLabel = gameObject.GetChildWithName("YourRank").GetComponent<UILabel>();
		// Set after the old rows are gone, from the playerRank saved by ShowRankingAndLB.
		rankingLabel.text = "Your Ranking: " + GetRank(playerRank);

		if(ranking.Count == 0)
		{
			GameObject tableRow1 = NGUITools.AddChild(LBTable, LBTableRow);
			LBTable.GetComponent<UITable>().Reposition();
			// New rows start turned 90 degrees about x, which puts them edge-on, and tween back to
			// flat over half a second, giving a flip-in effect.
			tableRow1.transform.rotation = Quaternion.Euler(90,0,0);
			
			UILabel name = tableRow1.GetChildWithName("2Name").GetComponent<UILabel>();
			name.text = "None of your friends are playing!!!";
			
			TweenRotation.Begin(tableRow1, 0.5f, Quaternion.Euler(0,0,0));

			GameObject tableRow2 = NGUITools.AddChild(LBTable, LBTableRow);
			LBTable.GetComponent<UITable>().Reposition();
			tableRow2.transform.rotation = Quaternion.Euler(90,0,0);
			
			UILabel name2 = tableRow2.GetChildWithName("2Name").GetComponent<UILabel>();
			name2.text = "invite your friends and compete...";

			TweenRotation.Begin(tableRow2, 0.5f, Quaternion.Euler(0,0,0));
			yield return null;

		}else if(ranking.Count < limit)
		{
		}

		// Shows at most limit rows: with 8 entries only the first 5 appear, and with 3 entries all
		// 3 do.
		for(int j = 0; j < limit && j < ranking.Count; j++)
		{
			GameObject tableRow = NGUITools.AddChild(LBTable, LBTableRow);
			LBTable.GetComponent<UITable>().Reposition();
			tableRow.transform.rotation = Quaternion.Euler(90,0,0);
			
			UILabel rank = tableRow.GetChildWithName("1Rank").GetComponent<UILabel>();
			UILabel name = tableRow.GetChildWithName("2Name").GetComponent<UILabel>();
			UILabel score = tableRow.GetChildWithName("3Score").GetComponent<UILabel>();
			
			// The shown rank is offset plus position plus one, so with offset 0 the row at j of 1
			// reads "2nd".
			rank.text = GetRank(offset+j+1);
			name.text = ranking[j].name;
			score.text = ranking[j].overallScore.ToString();
			
			TweenRotation.Begin(tableRow, 0.5f, Quaternion.Euler(0,0,0));
			
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// The tens digit comes from rankNum%100/10. For 112 it is 1, giving "112th", while 122 keeps
	/// its last digit 2 and gives "122nd". Zero and negative numbers fall to "th".
	/// </summary>
	string GetRank(int rankNum)
	{
		// Suffix comes from the last digit, so 21 gives "21st"; 11 to 13 end in "th" like the teens.
		int rank = rankNum%100/10 == 1 ? 0 : rankNum%10;
		string sRank = string.Empty;
		switch(rank)
		{
		case 1: 
			sRank = rankNum.ToString()+"st";
			break;
		case 2: 
			sRank = rankNum.ToString()+"nd";
			break;
		case 3: 
			sRank = rankNum.ToString()+"rd";
			break;
		default: 
			sRank = rankNum.ToString()+"th";
			break;
		}

		return sRank;
	}

}

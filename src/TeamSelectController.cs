/*
 * Drives the team-select screen around a static selectedTeam index into TeamList. Awake saves and
 * then hides the lock icon and unlock button, relabels the play button for Bluetooth or league
 * mode, loads the teams, runs any pending loadAction and draws the view. UpdateAttributesView
 * swaps in the spinning icon, sets the name, colour and sliders, and shows the lock and price when
 * the team's store good has a zero balance. Other controls change the selection or read it through
 * the public methods.
 */
using UnityEngine;

public class TeamSelectController : MonoBehaviour 
{
	public UISlider	weightSlider;
	public UISlider	powerSlider;
	public UISlider	frictionSlider;
	public UISlider	spinSlider;
	public UILabel	teamNameLabel;
	public Transform teamIconPos;		
	private Vector3 lockIconScale;	
	private Vector3 unlockBtnScale;	
	public GameObject lockIcon;	
	public UIButton unlockBtn;
	/// <summary>
	/// Static, so the choice persists across scene loads; it must stay within 0 to
	/// TeamList.GetLength()-1.
	/// </summary>
	public static int selectedTeam;
	private UILabel playBtn;
	private GameObject teamIcon;	
	public delegate void OnLoadAction();	
	/// <summary>
	/// Runs at the end of each Awake after the teams exist; it is not cleared here.
	/// </summary>
	public static OnLoadAction loadAction;
	
	void Awake()
	{
		// The original scales are saved before being zeroed, so the tweens can restore them later.
		lockIconScale = lockIcon.transform.localScale;
		lockIcon.transform.localScale = Vector3.zero;
		unlockBtnScale = unlockBtn.transform.localScale;
		unlockBtn.transform.localScale = Vector3.zero;
		playBtn = GameObject.FindGameObjectWithTag("tmselect_playbtn").GetComponentInChildren< UILabel >();
		if(GameManager.isBluetooth)
			playBtn.text = "Connect";
		else if(GameManager.isLeague)
			playBtn.text = "Start League";
		// The teams must be loaded before loadAction and the first view update read them.
		TeamList.LoadTeamList();		
		if(loadAction != null)
   			loadAction();
		UpdateAttributesView();
	}
	
	void Start()
	{	
	}
	
	void Update()
	{		
	}
	
	public void UpdateTeamView(int incr)
	{    
		// Steps with wrap-around: with six teams, -1 from 0 gives 5 and 1 from 5 gives 0; any
		// other value keeps the selection but still redraws.
		if(incr == -1)
		{
			if(selectedTeam > 0)
				selectedTeam += incr;
			else
				selectedTeam = TeamList.GetLength()-1;       
		}
		else if(incr == 1)
		{
			if(selectedTeam < TeamList.GetLength()-1)
				selectedTeam += incr;                                   
			else
				selectedTeam = 0;
		} 	
		Debug.Log("Selected Attribute: " + selectedTeam + "Array Size: " + TeamList.GetLength());	
		UpdateAttributesView();
	}
	
	/// <summary>
	/// Selects the first team whose store good has a zero balance; if there is none, the selection
	/// stays and the view is simply redrawn.
	/// </summary>
	public void ShowLockedTeamInView()
	{
		int len = TeamList.GetLength();
		for(int i=0; i<len; i++)
		{
			Team teamAttrib = TeamList.GetTeam(i);
			Soomla.Store.LifetimeVG pi = (Soomla.Store.LifetimeVG)
				Soomla.Store.StoreInfo.GetItemByItemId(teamAttrib.soomlaItemId);			
			if(pi != null && Soomla.Store.StoreInventory.GetItemBalance(pi.ItemId) == 0)
			{
				selectedTeam = i; break;
			}	
		}
		UpdateAttributesView();
	}
	
	public void UpdateAttributesView()
	{	
		float rot = 0;
		if(teamIcon != null)
		{
			// Keeps the old icon's spin angle so the new icon starts at the same rotation.
			rot = teamIcon.transform.eulerAngles.z;
			TweenScale.Begin(teamIcon, 0.25f, Vector3.zero);
			// Destroyed after 0.5 s, once the 0.25 s shrink has finished.
			Destroy(teamIcon, 0.5f);
		}
		TweenColor.Begin(teamNameLabel.gameObject, 0.25f, TeamList.GetTeam(selectedTeam).teamColor);
		teamNameLabel.text = TeamList.GetTeam(selectedTeam).teamName;
		teamIcon = Instantiate(TeamList.GetTeam(selectedTeam).teamIcon, 
			teamIconPos.position, Quaternion.identity);
		teamIcon.transform.localScale = Vector3.zero;
		teamIcon.transform.Rotate(new Vector3(0, 0, rot));
		// Grows from zero to three times its normal scale.
		TweenScale.Begin(teamIcon, 0.25f, Vector3.one * 3);
		teamIcon.AddComponent< RotateTarget > ();
		
		weightSlider.sliderValue = TeamList.GetTeam(selectedTeam).GetScaledAttributeValue("weight");
		powerSlider.sliderValue = TeamList.GetTeam(selectedTeam).GetScaledAttributeValue("power");
		frictionSlider.sliderValue = TeamList.GetTeam(selectedTeam).GetScaledAttributeValue("friction");
		spinSlider.sliderValue = TeamList.GetTeam(selectedTeam).GetScaledAttributeValue("spin");				
		
		//soomla item for this team selection, determine if its locked or purchased/free
		Team teamAttrib = TeamList.GetTeam(selectedTeam);
		Soomla.Store.LifetimeVG pi = (Soomla.Store.LifetimeVG)
			Soomla.Store.StoreInfo.Goods.Find(
			delegate(Soomla.Store.VirtualGood i){return i.ItemId == teamAttrib.soomlaItemId;});
				
		// A zero balance means locked: show the lock and unlock button, and append the coin price
		// when the good is bought with a virtual item; with no store good, the team shows as free.
		if(pi != null && Soomla.Store.StoreInventory.GetItemBalance(pi.ItemId) == 0)
		{			
			if(pi.PurchaseType is Soomla.Store.PurchaseWithVirtualItem)
			{
				teamNameLabel.text += " " + 
					(((Soomla.Store.PurchaseWithVirtualItem)pi.PurchaseType).Amount).ToString() + " coins";
			}			
			TweenScale.Begin(lockIcon, 0.25f, lockIconScale);			
			TweenScale.Begin(unlockBtn.gameObject, 0.25f, unlockBtnScale);
		}			
		else
		{			
			TweenScale.Begin(lockIcon, 0.25f, Vector3.zero);
			TweenScale.Begin(unlockBtn.gameObject, 0.25f, Vector3.zero);
		}
	}			
	
	public Team GetPlayerAttributes()
	{
		return TeamList.GetTeam(selectedTeam);
	}
	
	public int GetAttributeID()
	{
		return selectedTeam;
	}
	
	public Team GetSelectedTeam()
	{
		return TeamList.GetTeam(selectedTeam);
	}
	
	public Team GetAIPlayerTeam()
	{
		return GetRandomPlayerTeam(selectedTeam);
	}
	
	//choose a random opposing team; can be changed for leagues and tournaments
	private Team GetRandomPlayerTeam(int ignore)
	{
		// Int Random.Range excludes its upper bound, so it picks from 0 to 5; it redraws until the
		// pick differs from ignore, which needs at least two teams.
		int playerSel = Random.Range(0, TeamList.GetLength());
		while(playerSel == ignore)
			 playerSel = Random.Range(0, TeamList.GetLength());
		return TeamList.GetTeam(playerSel);
	}
}

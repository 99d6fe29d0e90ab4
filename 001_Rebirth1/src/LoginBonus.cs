/*
 * Drives a login bonus popup through five panels in a fixed order: delay, direction (title), bonus
 * list, today's bonus and next bonus, then closes and runs the caller's callback. open fills the
 * panels from the bonus table and day count held on gv.Instance, then clears both, so that data is
 * used once per open. A stopwatch, restarted at each step, lets Update advance the delay and
 * direction panels by itself after delaySec and directionSec. onClick_Default advances whichever
 * panel is active on a tap. Sound effects and a voice clip play as the direction and list panels
 * appear.
 */
using UnityEngine;
using Rebirth1;

public class LoginBonus : UniqueComponent<LoginBonus> {
    public delegate void CompleteCallback();
	
#region SERIALIZE_FIELD
	[SerializeField] private GameObject delay;
	[SerializeField] private GameObject direction;
	[SerializeField] private GameObject bonusList;
	[SerializeField] private GameObject todayBonus;
	[SerializeField] private GameObject nextBonus;
	[SerializeField] private float delaySec;
	[SerializeField] private float directionSec;
	[SerializeField] private GameObject itemParent;
	[SerializeField] private UILabel todayBonusMessage;
	[SerializeField] private UILabel nextBonusMessag;
	[SerializeField] private UILabel nextBonusWindowTitle;
	[SerializeField] private AudioClip seClipStartDirection;
	[SerializeField] private AudioClip seClipStartBonusList;
	[SerializeField] private UITweener[] titleTweeners;
	[SerializeField] private UITweener[] listTweeners;
	[SerializeField] private AudioClip[] voiceClips;
	[SerializeField] private UITweener[] tweens;
#endregion
	
	/// <summary>
	/// Null until setData first runs, so Update advances nothing before open; after that it times
	/// the current delay or direction panel and is restarted by each of their click handlers.
	/// </summary>
	private System.Diagnostics.Stopwatch stopwatch = null;
	
	private CompleteCallback Callback {
		get;
		set;
	}
	
	/// <summary>
	/// True when the day count has reached the table length, e.g. day 7 of a 7-entry table; set in
	/// setData before the shared data is cleared, and read later by onClick_TodayBonusOk.
	/// </summary>
	private bool isAllReceived {
		get;
		set;
	}
	
	private void Start()
	{
		deactivate();
	}
	
	private void Update()
	{
		// 以下スキップ処理
		if (this.stopwatch != null)
		{
			// Only the first two panels advance by time; the list, today and next panels wait for
			// a click. Each handler restarts the stopwatch, so with delaySec 2 and directionSec 3
			// the list appears about 5 seconds after open.
			if (this.delay.activeSelf == true)
			{
				if (this.stopwatch.ElapsedMilliseconds >= this.delaySec * 1000.0f)
				{
					this.onClick_Delay();
				}
			}
			else if (this.direction.activeSelf == true)
			{
				if (this.stopwatch.ElapsedMilliseconds >= this.directionSec * 1000.0f)
				{
					this.onCLick_Title();
				}
			}
		}
	}
	
	private void playTitleSe()
	{
		Rebirth1.Sys.cSe.PlayOneShot(this.seClipStartDirection);
		// Voice index 0 is used for an interval of seven or more days; shorter intervals pick a
		// random index starting at 1, so voiceClips needs at least two entries.
		int index = gv.Instance.MyLoginInterval.IntervalDays >= 7 ? 0 : NGUITools.RandomRange(1, this.voiceClips.Length - 1);
		Rebirth1.Sys.cVoice.Play(this.voiceClips[index]);
	}
	
	private void playListSe()
	{
		Rebirth1.Sys.cSe.PlayOneShot(this.seClipStartBonusList);
	}
	
	public void open(CompleteCallback callback = null)
	{
		// The callback is stored after setData and is run from close.
		activate();
		this.setData();
		this.Callback = callback;
		
		foreach (var item in this.tweens)
		{
			item.ResetToBeginning();
			item.Play();
		}
		
		// Stores the server date, not the device clock, as a string on MenuHelper.
		MenuHelper.LoginBonusShowedDate = gv.Instance.Now.ServerTime.Date.ToString();
	}
	
	public void close()
	{
		deactivate();
		if (this.Callback != null)
		{
			this.Callback();
		}
	}
	
	private void setData()
	{
		// Resets visibility so only the delay panel shows, whatever step a previous open ended on.
		this.delay.SetActive(true);
		this.direction.SetActive(false);
		this.bonusList.SetActive(false);
		this.todayBonus.SetActive(false);
		this.nextBonus.SetActive(false);
		
		// Removes item icons left from a previous open before new ones are built.
		this.destroyAllChilds(this.itemParent);
		
		UIGrid grid = this.itemParent.GetComponent<UIGrid>();
		float width = grid.cellWidth;
		float height = grid.cellHeight;
		int perLine = grid.maxPerLine;
		if (gv.Instance.LoginBonus != null)
		{
			// Each day i gets one icon from its first bonus entry, placed by grid cell: with
			// perLine 5, i = 6 lands in column 1, row 1, at (width, -height). Days with a null or
			// empty list leave an empty cell.
			for (int i = 0; i < gv.Instance.LoginBonus.Count; i++)
			{
				if (gv.Instance.LoginBonus[i] != null && gv.Instance.LoginBonus[i].Count > 0)
				{
					GameObject obj = UI_LoginBonusItem.create(this.itemParent.gameObject, gv.Instance.LoginBonus[i][0], i, gv.Instance.LoginBonusDayCount - 1);
					obj.transform.localPosition = new Vector3(width * (i % perLine), -height * (i / perLine), 0.0f);
				}
			}
		}
		
		this.isAllReceived = gv.Instance.LoginBonus != null && gv.Instance.LoginBonusDayCount >= gv.Instance.LoginBonus.Count;
		
		this.todayBonusMessage.text = string.Format(Localization.Get("Label_Menu_LoginBonus_TodayBonusMessage"), gv.Instance.LoginBonusDayCount, this.getBonusListString(gv.Instance.LoginBonusDayCount - 1));
		
		// On the service's last day both next-bonus texts use last-day wording, whatever
		// isAllReceived says.
		if (isServiceLastDay())
		{
			this.nextBonusMessag.text = Localization.Get("Label_Menu_LoginBonus_NextBonusMessage_AllGet_LastDay");
			this.nextBonusWindowTitle.text = Localization.Get("Label_UI_Common_LoginBonus_NextBonusSubTitle_LastDay");
		}
		else
		{
			if (!this.isAllReceived)
			{
				// The row at index LoginBonusDayCount is the day after today, since rows are
				// zero-based and today is at the count minus one.
				this.nextBonusMessag.text = string.Format(Localization.Get("Label_Menu_LoginBonus_NextBonusMessage"), this.getBonusListString(gv.Instance.LoginBonusDayCount));
			}
			else
			{
				this.nextBonusMessag.text = Localization.Get("Label_Menu_LoginBonus_NextBonusMessage_AllGet");
			}
			this.nextBonusWindowTitle.text = Localization.Get("Label_UI_Common_LoginBonus_NextBonusSubTitle");
		}
		
		// Must stay after the texts above, because getBonusListString reads this data. A second
		// open without new data builds no icons and gets empty bonus text.
		gv.Instance.LoginBonus = null;
		gv.Instance.LoginBonusDayCount = 0;
		
		// 以下スキップ処理
		this.stopwatch = new System.Diagnostics.Stopwatch();
		this.stopwatch.Start();
	}
	
	/// <summary>
	/// Puts one bonus per line for the given zero-based day row, e.g. two entries give two lines;
	/// returns an empty string when the shared table is null.
	/// </summary>
	private string getBonusListString(int dayCount)
	{
		string str = string.Empty;
		if (gv.Instance.LoginBonus != null)
		{
			foreach (var bonus in gv.Instance.LoginBonus[dayCount])
			{
				str += (str != string.Empty ? "\n" : string.Empty) + this.getBonusString(bonus);
			}
		}
		
		return str;
	}
	
	private string getBonusString(gv.LoginBonusData bonus)
	{
		// Currencies use their own localized template with the count; bikes and weapons get an
		// optional composition tag and a level before the name and count; any other item shows
		// name and count.
		switch (bonus.ItemType)
		{
		case GameEnum.Item.Gil:       return string.Format(Localization.Get("Label_Menu_LoginBonus_Gil"), bonus.Count);
		case GameEnum.Item.Crystal:   return string.Format(Localization.Get("Label_Menu_LoginBonus_Crystal"), bonus.Count);
		case GameEnum.Item.AchievementPoint:   return string.Format(Localization.Get("Label_Menu_LoginBonus_AchievementPoint"), bonus.Count);
		case GameEnum.Item.Bike:
		case GameEnum.Item.Weapon:
			string makoStr = string.Empty;
			// Example: CompositionCount 2 and Level 5 give the bracketed tag, then LV5, a space,
			// then the name with ×count.
			if (bonus.CompositionCount > 0)
			{
				makoStr += "[" + string.Format(Localization.Get("Label_Menu_Custom_Weapon_MakoCompose_OverLimit"), bonus.CompositionCount) + "]";
			}
			if (bonus.ItemType == GameEnum.Item.Weapon || bonus.ItemType == GameEnum.Item.Bike)
			{
				makoStr += "LV" + bonus.Level;
			}
			if (!string.IsNullOrEmpty(makoStr))
			{
				makoStr += " ";
			}
			
			var name = Localization.Get(bonus.Name) + " ×" + bonus.Count;
			
			return makoStr + name;
		default:
			return Localization.Get(bonus.Name) + " x" + bonus.Count;
		}
	}
	
	public void onClick_Delay()
	{
		// 以下スキップ処理
		if (this.stopwatch != null)
		{
			// Restarting here makes Update measure directionSec from the moment the direction
			// panel appears.
			this.stopwatch.Stop();
			this.stopwatch.Reset();
			this.stopwatch.Start();
		}
		
		this.delay.SetActive(false);
		this.direction.SetActive(true);
		
		foreach (var item in this.titleTweeners)
		{
			item.ResetToBeginning();
			item.Play();
		}
		
		this.playTitleSe();
	}
	
	public void onCLick_Title()
	{
		// 以下スキップ処理
		if (this.stopwatch != null)
		{
			this.stopwatch.Stop();
			this.stopwatch.Reset();
			this.stopwatch.Start();
		}
		
		this.direction.SetActive(false);
		this.bonusList.SetActive(true);
		
		foreach (var item in this.listTweeners)
		{
			item.ResetToBeginning();
			item.Play();
		}
		
		this.playListSe();
	}
	
	public void onClick_BonusList()
	{
		this.bonusList.SetActive(false);
		this.todayBonus.SetActive(true);
		// Icons are destroyed once the list closes; the panels after it show only text.
		this.destroyAllChilds(this.itemParent);
	}
	
	public void onClick_TodayBonusOk()
	{
		this.todayBonus.SetActive(false);
		
		// On the last service day with bonuses still unreceived, the next panel stays hidden, so
		// no panel is active and the next onClick_Default falls to its last branch and closes.
		if (this.isServiceLastDay() && !this.isAllReceived)
		{
			this.nextBonus.SetActive(false);
		}
		else
		{
			this.nextBonus.SetActive(true);
		}
	}
	
	public void onClick_NextBonusOk()
	{
		this.close();
	}
	
	public void onClick_Default()
	{
		// Steps through the panels in display order; when none of the first four is active it
		// closes, which also covers the next panel.
		if (this.delay.activeSelf)
		{
			this.onClick_Delay();
		}
		else if (this.direction.activeSelf)
		{
			this.onCLick_Title();
		}
		else if (this.bonusList.activeSelf)
		{
			this.onClick_BonusList();
		}
		else if (this.todayBonus.activeSelf)
		{
			this.onClick_TodayBonusOk();
		}
		else
		{
			this.onClick_NextBonusOk();
		}
	}
	
	private bool isServiceLastDay()
	{
		// Compares the device's local date, not server time, with the stored last date, by year,
		// month and day only.
		System.DateTime now = System.DateTime.Now;
		int year = now.Year;
		int month = now.Month;
		int day = now.Day;
		
		int lastYear = gv.Instance.ServiceLastDate.Year;
		int lastMonth = gv.Instance.ServiceLastDate.Month;
		int lastDay = gv.Instance.ServiceLastDate.Day;
		
		if (year == lastYear && month == lastMonth && day == lastDay)
		{
			return true;
		}
		
		return false;
	}
}

/*
 * Runs the end-of-match reward screen. SetGameOverPanel pulls the result from a GameOverData
 * object, works out the final level and experience, and starts an animation that Update plays in
 * stages: it counts up gold, then rank, then fills the experience bar once per level gained. A
 * shared timer drives each stage over about two seconds and is reset between stages. A first press
 * of ContinueButton skips the animation; a later press leaves for the single-player or hall
 * screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIGameOver : MonoBehaviour
{
	public Text rewardGoldText;

	public Text rewardRankText;

	public ProcessBarTool expBar;

	public Text overText;

	public Text rewardText;

	public Text continueButtonText;

	public GameObject PlayerLevelEffect;

	private bool _isLevelup;

	/// <summary>
	/// Number of level-ups still to animate; GetExp increments it and Update counts it down.
	/// </summary>
	private int _Levelup;

	private bool _isFadeAnim;

	private int _rewardGold;

	private int _rewardRank;

	private int _rewardExp;

	private int _currentGold;

	private int _currentRank;

	private int _currentExp;

	private int _currentLV;

	private int _startExp;

	private int _finalExp;

	private int _finalMaxExp;

	/// <summary>
	/// Seconds since the current animation stage began; each stage lerps over 2 seconds.
	/// </summary>
	private float _startTime;

	private string _isVictory = string.Empty;

	public UIGameOver()
	{
	}

	private void Start()
	{
		TaskDataManage.instance.LevelConfigClear();
		this._currentLV = 1;
		this._startExp = this._currentExp;
		this.expBar.SetSliderValue( ( float )this._currentExp / ( float )this.GetMaxExpByLv( this._currentLV ) , false );
		this.expBar.SetProcessText( this._currentExp + "/" + this.GetMaxExpByLv( this._currentLV ) );
	}

	private void Update()
	{
		if( this._isFadeAnim )
		{
			if( this._currentGold < this._rewardGold )
			{
				this.SetTextIncrease( out this._currentGold , this._rewardGold , this.rewardGoldText );
			}
			else if( this._currentRank < this._rewardRank )
			{
				this.SetTextIncrease( out this._currentRank , this._rewardRank , this.rewardRankText );
			}
			else
			{
				if( this._Levelup <= 0 )
				{
					// With no level-ups left, the bar fills from the start to the final
					// experience, and the animation ends once it gets there.
					if( this._currentExp >= this._finalExp )
					{
						this._isFadeAnim = false;
						return;
					}
					this._currentExp = ( int )Mathf.Lerp( ( float )this._startExp , ( float )this._finalExp , this._startTime / 2f );
				}
				else
				{
					// At a full bar one level-up is consumed: the bar restarts empty at the next
					// level with a fresh timer.
					if( this._currentExp >= this.GetMaxExpByLv( this._currentLV ) )
					{
						this._Levelup--;
						this._currentExp = 0;
						this._startExp = 0;
						this._currentLV++;
						this._startTime = 0f;
					}
					this._currentExp = ( int )Mathf.Lerp( ( float )this._startExp , ( float )this.GetMaxExpByLv( this._currentLV ) , this._startTime / 2f );
				}
				this.expBar.SetSliderValue( ( float )this._currentExp / ( float )this.GetMaxExpByLv( this._currentLV ) , false );
				this.expBar.SetProcessText( this._currentExp + "/" + this.GetMaxExpByLv( this._currentLV ) );
			}
			this._startTime += Time.deltaTime;
		}
		else if( this._isLevelup )
		{
			// Runs once after the animation when a level-up happened, showing the effect and
			// playing its voice.
			this.ShowPlayerLevelUpEffect( true );
			Debug.Log( "玩家升级了,这是特效" );
			Debug.Log( "特效完了是音效" );
			musicPlaylist.instance.PlayVoiceByName( "Hero_LevelUp" , true );
			this._isLevelup = false;
		}
	}

	public void ShowPlayerLevelUpEffect( bool isShow )
	{
		this.PlayerLevelEffect.SetActive( isShow );
	}

	public void SetGameOverPanel()
	{
		GameObject gameOverData = GameObject.Find( "GameOverData" );
		gameOverData.GetComponent<GameOverData>().GetGameOverData( out this._isVictory , out this._rewardGold , out this._rewardRank , out this._rewardExp );
		UnityEngine.Object.Destroy( gameOverData );
		// Example: 9,000 current plus a 3,000 reward against a 10,000 cap gives one level-up and
		// final values of 2,000 of 10,000.
		int[] exp = this.GetExp( this._currentExp , this._rewardExp , this._currentLV );
		this._finalExp = exp[ 0 ];
		this._finalMaxExp = exp[ 1 ];
		if( this._Levelup > 0 )
		{
			this._isLevelup = true;
		}
		this.overText.text = this._isVictory;
		this.rewardText.text = multiLanguageText.instance.Get( "MENU_REWARD" );
		this.continueButtonText.text = multiLanguageText.instance.Get( "MENU_CONTINUE" );
		this._isFadeAnim = true;
		base.gameObject.SetActive( true );
	}

	public void ContinueButton()
	{
		// A first press while animating jumps every value straight to its final state.
		if( this._isFadeAnim )
		{
			this._isFadeAnim = false;
			this.rewardGoldText.text = this._rewardGold.ToString();
			this.rewardRankText.text = this._rewardRank.ToString();
			this.expBar.SetSliderValue( ( float )this._finalExp / ( float )this._finalMaxExp , true );
			this.expBar.SetProcessText( this._finalExp + "/" + this._finalMaxExp );
		}
		else if( GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Single )
		{
			mainMenuManage.instance.JumpToPlayerCenter();
			// Returning to the player center also reopens the level panel, except for mission
			// "CH000XA".
			if( TaskDataManage.instance.Mission != "CH000XA" )
			{
				UILevelSelect.instance.OpenLevelPanel( TaskDataManage.instance.GetLastNodeKey() );
			}
		}
		else if( GameNetworkType.instance.gameType == GameNetworkType.GNType.Type_Network )
		{
			mainMenuManage.instance.JumpToTheHall();
		}
	}

	private void SetTextIncrease( out int from , int to , Text tex )
	{
		// Counts up from 0 rather than from the old value; reaching the target resets the timer so
		// the next stage starts from zero.
		from = ( int )Mathf.Lerp( 0f , ( float )to , this._startTime / 2f );
		tex.text = from.ToString();
		if( from >= to )
		{
			this._startTime = 0f;
		}
	}

	private int[] GetExp( int currentExp , int rewardExp , int currentLv )
	{
		// The test is strictly greater, so landing exactly on the cap stays at this level with a
		// full bar.
		if( currentExp + rewardExp > this.GetMaxExpByLv( currentLv ) )
		{
			this._Levelup++;
			return this.GetExp( 0 , currentExp + rewardExp - this.GetMaxExpByLv( currentLv ) , currentLv + 1 );
		}
		return new int[]
		{
			currentExp + rewardExp ,
			this.GetMaxExpByLv( currentLv )
		};
	}

	private int GetMaxExpByLv( int currentLv )
	{
		// Every level needs the same 10,000 experience.
		return 10000;
	}
}

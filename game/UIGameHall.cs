/*
 * Drives the game-hall screen. While enabled it polls the room list every 5 seconds and the online
 * state every 30, mirrors the room list into reused list items, joins a room when an item is
 * clicked, and relays chat. Enabling subscribes to join and player-count events and points the
 * shared chat buffer at this panel's text. Disabling undoes each of these, so the two methods must
 * stay paired.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGameHall : MonoBehaviour
{
	public GameObject fightingRoomGroup;

	public GameObject fightingListItem;

	public Image TextImage;

	public Text ServerName;

	public Text Onlines;

	public GameObject go;

	private bool isInitPersonnel;

	/// <summary>
	/// List items in room order; entry i always shows the i-th room returned by the last refresh.
	/// </summary>
	private List<ItemBasis> fightingitems = new List<ItemBasis>();

	private List<PersonnelItem> PItem = new List<PersonnelItem>();

	public InputField massageInput;

	public Text massageText;

	public UIGameHall()
	{
	}

	public void refreshFightingRooms()
	{
		yahooNetwork.instance.RefreshServer( "UnityFightrooms" , new Callback( this.refreshRoomCallBack ) );
	}

	public void refreshRoomCallBack( string key , int value )
	{
		// Only code 1052 redraws the list; other refresh results are ignored.
		if( value == 1052 )
		{
			this.FightingListShow();
			return;
		}
	}

	public void FightingListShow()
	{
		string roomId = null;
		string roomName = null;
		int playerCount = 0;
		string roomExtra = null;
		string roomCrew = null;
		int index = 0;
		// Reads rooms by increasing index until getRoomData reports none left, so index ends equal
		// to the room count.
		while( yahooNetwork.instance.getRoomData( out roomId , out roomName , out playerCount , out roomCrew , out roomExtra , index ) )
		{
			// Unrecognised crew values leave the capacity at 0.
			int maxPlayers = 0;
			if( roomCrew.Equals( "2" ) )
			{
				maxPlayers = 2;
			}
			else if( roomCrew.Equals( "4" ) )
			{
				maxPlayers = 4;
			}
			else if( roomCrew.Equals( "6" ) )
			{
				maxPlayers = 6;
			}
			// Items are reused in place and created only when there are more rooms than items, so
			// the list is not rebuilt on each poll.
			if( this.fightingitems.Count <= index )
			{
				ItemBasis roomItem = UImanage.instance.AddChild( this.fightingRoomGroup , this.fightingListItem ).GetComponent<ItemBasis>();
				roomItem.setInitialize( roomId , roomName , playerCount , maxPlayers , roomExtra , new CallBack( this.joinRoom ) );
				this.fightingitems.Add( roomItem );
			}
			else
			{
				this.fightingitems[ index ].setAttribute( roomId , roomName , playerCount , maxPlayers , roomExtra );
			}
			index++;
		}
		// Drops surplus items from the end backwards: for example, 5 items and 3 rooms removes
		// indices 4 then 3.
		if( this.fightingitems.Count >= index )
		{
			for( int i = this.fightingitems.Count - 1 ; i >= index ; i-- )
			{
				ItemBasis roomItem = this.fightingitems[ i ];
				this.fightingitems.RemoveAt( i );
				UnityEngine.Object.Destroy( roomItem.gameObject );
			}
		}
	}

	public void joinRoom( string roomId , object[] parameters )
	{
		// The item passes its state as the first parameter; only state 0 starts a join attempt.
		int state = ( int )parameters[ 0 ];
		if( state == 0 )
		{
			UImanage.instance.CreateOrLoadDialog( multiLanguageText.instance.Get( "TITLE_JOIN_GAME" ) , multiLanguageText.instance.Get( "PROMPT_NEW_GAME1" ) , true , false );
			YaHooNetworkManager.instance.JoinRoom( roomId , new Callback( this.joinRoomCallBack ) );
			return;
		}
	}

	public void OnJoinedRoom()
	{
		UImanage.instance.hideDialog();
		mainMenuManage.instance.JumpToCombatTheRoom();
	}

	public void joinRoomCallBack( string key , int value )
	{
		switch( value )
		{
			case 1052:
				UImanage.instance.CreateOrLoadDialog( multiLanguageText.instance.Get( "TITLE_JOIN_GAME" ) , multiLanguageText.instance.Get( "PROMPT_NEW_GAME2" ) , true , false );
				return;
			case 1054:
				UImanage.instance.CreateOrLoadDialog( multiLanguageText.instance.Get( "PROMPT_JOIN_GAME1" ) , multiLanguageText.instance.Get( "PROMPT_JOIN_GAME2" ) , false , true );
				return;
			default:
				return;
		}
	}

	public void SendChatMessage()
	{
		// Empty input sends nothing, and the field is cleared only after a send.
		if( !string.IsNullOrEmpty( this.massageInput.text ) )
		{
			yahooNetwork.instance.sendChatMessage( this.massageInput.text );
			this.massageInput.text = string.Empty;
		}
	}

	public void RefreshOnlineNumber( int number )
	{
		// Overwrites the label on each join or quit event with a fixed prefix, unlike the
		// localized label set on enable.
		this.Onlines.text = "当前在线玩家：" + number.ToString();
	}

	public void RefreshOnlineState()
	{
		yahooNetwork.instance.RefreshOnlineState( UImanage.instance.userName , new Callback( UImanage.instance.showOnlineState ) );
	}

	public void OnEnable()
	{
		UImanage.instance.setOnlineParent( this.go , null , false );
		this.ServerName.text = multiLanguageText.instance.Get( "MENU_SERVER" ) + ":" + yahooNetwork.instance.ServerName;
		this.Onlines.text = multiLanguageText.instance.Get( "MENU_PLAYERS" ) + ":" + yahooNetwork.instance.ServerNumber;
		YaHooNetworkManager.instance.OnJoinedGameSelf += new YaHooNetworkManager.EventHandlerEmpty( this.OnJoinedRoom );
		yahooNetwork.instance.ListeningJoinOrQuit += new yahooNetwork.EventHandlerValidation( this.RefreshOnlineNumber );
		messageText.instance.ServerChatText = this.massageText;
		messageText.instance.setServerText();
		// Both polls start after 0.1 seconds, so the room list fills almost at once.
		base.InvokeRepeating( "refreshFightingRooms" , 0.1f , 5f );
		base.InvokeRepeating( "RefreshOnlineState" , 0.1f , 30f );
	}

	public void OnDisable()
	{
		UImanage.instance.ClearOnline();
		messageText.instance.ServerChatText = null;
		base.CancelInvoke( "refreshFightingRooms" );
		base.CancelInvoke( "RefreshOnlineState" );
		YaHooNetworkManager.instance.OnJoinedGameSelf -= new YaHooNetworkManager.EventHandlerEmpty( this.OnJoinedRoom );
		yahooNetwork.instance.ListeningJoinOrQuit -= new yahooNetwork.EventHandlerValidation( this.RefreshOnlineNumber );
		this.massageText.text = string.Empty;
	}
}

/*
 * Collects a room name, password and team size from the create-room form, shows a waiting dialog
 * and asks the network manager to create or join that room. Result codes from the callback swap in
 * a follow-up dialog. The manager's joined event closes the dialog and moves to the combat room.
 * The form subscribes to that event only while enabled and resets its fields when disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICreateRoom : MonoBehaviour
{
	public InputField MultiplayerRoomName;

	public InputField MultiplayerpassWord;

	public Toggle toggle1V1;

	public Toggle toggle2V2;

	public Toggle toggle3V3;

	public UICreateRoom()
	{
	}

	public void createJoin()
	{
		// Crew is the total player count: 1V1 gives "2" and 3V3 gives "6". With no toggle on it
		// stays null.
		string roomCrew = null;
		if( this.toggle1V1.isOn )
		{
			roomCrew = "2";
		}
		else if( this.toggle2V2.isOn )
		{
			roomCrew = "4";
		}
		else if( this.toggle3V3.isOn )
		{
			roomCrew = "6";
		}
		Dictionary<string , string> roomData = new Dictionary<string , string>();
		roomData.Add( "RoomName" , this.MultiplayerRoomName.text );
		roomData.Add( "RoomCrew" , roomCrew );
		roomData.Add( "RoomPassword" , this.MultiplayerpassWord.text );
		UImanage.instance.CreateOrLoadDialog( multiLanguageText.instance.Get( "TITLE_NEW_GAME" ) , multiLanguageText.instance.Get( "PROMPT_NEW_GAME1" ) , true , false );
		YaHooNetworkManager.instance.CreateJoinRoom( roomData , new Callback( this.joinRoomCallBack ) );
	}

	public void joinRoomCallBack( string key , int value )
	{
		switch( value )
		{
			// Codes 1052 and 1054 and any unknown code leave the current dialog unchanged.
			case 1051:
				UImanage.instance.CreateOrLoadDialog( multiLanguageText.instance.Get( "TITLE_NEW_GAME" ) , multiLanguageText.instance.Get( "PROMPT_NEW_GAME2" ) , true , false );
				return;
			case 1052:
			case 1054:
			default:
				return;
			case 1053:
				UImanage.instance.CreateOrLoadDialog( multiLanguageText.instance.Get( "TITLE_NEW_GAME" ) , multiLanguageText.instance.Get( "PROMPT_NEW_GAME3" ) , false , true );
				return;
		}
	}

	public void OnJoinedRoom()
	{
		Debug.Log( "Join Room Scucess" );
		UImanage.instance.hideDialog();
		mainMenuManage.instance.JumpToCombatTheRoom();
	}

	public void cancelCreate()
	{
		mainMenuManage.instance.JumpToTheHall();
	}

	public void OnEnable()
	{
		YaHooNetworkManager.instance.OnJoinedGameSelf += new YaHooNetworkManager.EventHandlerEmpty( this.OnJoinedRoom );
	}

	public void OnDisable()
	{
		YaHooNetworkManager.instance.OnJoinedGameSelf -= new YaHooNetworkManager.EventHandlerEmpty( this.OnJoinedRoom );
		this.MultiplayerRoomName.text = string.Empty;
		this.MultiplayerpassWord.text = string.Empty;
		this.toggle1V1.isOn = true;
		this.toggle2V2.isOn = false;
		this.toggle3V3.isOn = false;
	}
}

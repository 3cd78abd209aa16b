/*
 * Keeps the hall and in-match chat histories as formatted lines and renders each into whichever
 * Text component is currently attached. Constructing the shared instance subscribes it to both
 * network managers' message and disconnect events, and a disconnect clears the matching history.
 * Screens attach a Text and call the set method to show the buffered history.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class messageText : MonoBehaviour
{
	private Text _ServerChatText;

	private Text _FightingChatText;

	private List<string> ServerChatList = new List<string>();

	private List<string> FightingChatList = new List<string>();

	private messageText()
	{
		yahooNetwork.instance.ListeningMessage += this.OnListeningMessage;
		yahooNetwork.instance.OnDisconnect += this.OnLeftRoom;
		YaHooNetworkManager.instance.ListeningMessage += this.OnListeningFightingMessage;
		YaHooNetworkManager.instance.OnDisconnect += this.OnLeftFightingRoom;
	}

	public static readonly messageText instance = new messageText();

	public Text ServerChatText
	{
		set
		{
			this._ServerChatText = value;
		}
	}

	public Text FightingChatText
	{
		set
		{
			this._FightingChatText = value;
		}
	}

	public void OnListeningMessage( string userName , string textInfo , bool isMy )
	{
		string message = string.Concat( new string[]
		{
			userName ,
			": " ,
			textInfo ,
			"\n"
		} );
		if( isMy )
		{
			// Own messages are wrapped in a rich-text colour tag; other messages are added as
			// plain lines.
			this.ServerChatList.Add( "<color=#F47920>" + message + "</color>" );
		}
		else
		{
			this.ServerChatList.Add( message );
		}
		this.setServerText();
	}

	public void setServerText()
	{
		// Trimming happens only while a Text is attached and removes at most one line per call.
		// Because each new line triggers a render, this keeps the history near 50 lines.
		if( this._ServerChatText != null )
		{
			// Rebuilds the whole text from the list on every call.
			this._ServerChatText.text = string.Empty;
			if( this.ServerChatList.Count > 50 )
			{
				this.ServerChatList.RemoveAt( 0 );
			}
			for( int i = 0 ; i < this.ServerChatList.Count ; i++ )
			{
				this._ServerChatText.text += this.ServerChatList[ i ];
			}
		}
	}

	public void OnListeningFightingMessage( string userName , string textInfo , bool isMy )
	{
		string message = userName + ": " + textInfo + "\n";
		if( this._FightingChatText != null && UIGeneratorControll.temp != null )
		{
			Debug.Log( userName + "可以考虑淡出对话显示了 " );
			// A fading notice is added only when the chat text's viewport x is above 3; it appears
			// at a quarter of the screen width and three-quarters of its height.
			if( Camera.main.WorldToViewportPoint( this._FightingChatText.transform.position ).x > 3f )
			{
				Debug.Log( "试试淡出对话显示" );
				UIGeneratorControll.temp.AddNoticeText( "<color=#ffffff>" + message + "</color>" , 3f , new Vector2( ( float )Screen.width * 0.25f , ( float )Screen.height * 0.75f ) , true );
			}
		}
		if( isMy )
		{
			this.FightingChatList.Add( "<color=#F47920>" + message + "</color>" );
		}
		else
		{
			this.FightingChatList.Add( message );
		}
		this.setFightingText();
	}

	public void setFightingText()
	{
		if( this._FightingChatText != null )
		{
			this._FightingChatText.text = string.Empty;
			if( this.FightingChatList.Count > 50 )
			{
				this.FightingChatList.RemoveAt( 0 );
			}
			for( int i = 0 ; i < this.FightingChatList.Count ; i++ )
			{
				this._FightingChatText.text += this.FightingChatList[ i ];
			}
		}
	}

	public void OnLeftFightingRoom()
	{
		this.FightingChatList.Clear();
	}

	public void OnLeftRoom()
	{
		this.ServerChatList.Clear();
	}

	
}

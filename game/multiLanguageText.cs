/*
 * Loads localized strings from JSON files kept under the persistent data path. A config names each
 * language file by key, with its path, file name, display name and version. On first run Init
 * copies the bundled config and every file it lists out of Resources; later runs read the saved
 * config. Setting FileName loads that language's "Language" node and stores the choice, after
 * which Get and the UAT and chapter lookups read from it. Lookups return the text "null" when a
 * key is missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class multiLanguageText
{
	private JsonData _myConfig;

	private JsonData _netConfig;

	private JsonData _MyLanguageNode;

	private string _FileName;

	private string _LanguageName;

	private JsonData UATdata;

	private string _ChapterFileName;

	private JsonData ChapterData = new JsonData();

	private multiLanguageText()
	{
	}

	public static readonly multiLanguageText instance = new multiLanguageText();

	public string MyLanguageName
	{
		get
		{
			return _LanguageName;
		}
	}

	public JsonData MyConfig
	{
		get
		{
			return this._myConfig;
		}
		set
		{
			this._myConfig = value;
		}
	}

	public string FileName
	{
		get
		{
			return this._FileName;
		}
		set
		{
			this._FileName = value;
			PlayerPrefs.SetString( "Language" , this._FileName );
			// Setting the name reads the file at once, so MyConfig must already hold an entry with
			// FilePath, FileName and Name for it.
			this._MyLanguageNode = JsonMapper.ToObject( FileHelper.OpenFile( Application.persistentDataPath + ( string )this._myConfig[ this._FileName ][ "FilePath" ] , ( string )this._myConfig[ this._FileName ][ "FileName" ] ) )[ "Language" ];
			this._LanguageName = ( string )this._myConfig[ this._FileName ][ "Name" ];
		}
	}

	public Dictionary<string , string> GetLanguageItem()
	{
		Dictionary<string , string> languageNames = new Dictionary<string , string>();
		// Only entries that have a Name become selectable languages; the result maps each config
		// key to its display name.
		foreach( string key in this._myConfig.Inst_Object.Keys )
		{
			if( this._myConfig[ key ].Contains( "Name" ) )
			{
				languageNames.Add( key , ( string )this._myConfig[ key ][ "Name" ] );
			}
		}
		return languageNames;
	}

	public void Init()
	{
		// The "First" flag marks that the files have been copied out. Once it is set, only the
		// saved config is read, and bundled files are not copied again.
		if( !PlayerPrefs.HasKey( "First" ) )
		{
			TextAsset textAsset = ( TextAsset )Resources.Load( "Language/LanguageConfig" , typeof( TextAsset ) );
			FileHelper.CreateFile( Application.persistentDataPath , "/assets/Language/" , "LanguageConfig.txt" , textAsset.text );
			JsonData jsonData = JsonMapper.ToObject( textAsset.text );
			multiLanguageText.instance.MyConfig = jsonData;
			// Every config key must have a Resources text asset of the same name under Language.
			foreach( string key in jsonData.Inst_Object.Keys )
			{
				textAsset = ( TextAsset )Resources.Load( "Language/" + key , typeof( TextAsset ) );
				FileHelper.CreateFile( Application.persistentDataPath , ( string )jsonData[ key ][ "FilePath" ] , ( string )jsonData[ key ][ "FileName" ] , textAsset.text );
			}
			PlayerPrefs.SetInt( "First" , 1 );
		}
		else
		{
			string configText = FileHelper.OpenFile( Application.persistentDataPath + "/assets/Language/" , "LanguageConfig.txt" );
			this._myConfig = JsonMapper.ToObject( configText );
		}
		// A saved choice wins over the system language, which is used only when no choice has been
		// stored.
		if( PlayerPrefs.HasKey( "Language" ) )
		{
			this.FileName = PlayerPrefs.GetString( "Language" );
		}
		else
		{

			this.setLanguage( Application.systemLanguage );
		}
	}

	public void CreateNewLanguageConfig()
	{
		// ComparisonConfig must run first, since it fills the network config; re-setting FileName
		// reloads the current language from the new config.
		FileHelper.CreateFile( Application.persistentDataPath , "/assets/Language/" , "LanguageConfig.txt" , this._netConfig.ToJson() );
		this._myConfig = this._netConfig;
		this.FileName = this._FileName;
	}

	public void CreateNewLanguageTxt( string key , string node )
	{
		FileHelper.CreateFile( Application.persistentDataPath , ( string )this._netConfig[ key ][ "FilePath" ] , ( string )this._netConfig[ key ][ "FileName" ] , node );
	}

	public string[] ComparisonConfig( string netConfig , List<string> nodes )
	{
		this._netConfig = JsonMapper.ToObject( netConfig );
		foreach( string key in this._netConfig.Inst_Object.Keys )
		{
			// A key is reported when it is new locally or its integer version differs; keys with
			// matching versions are skipped.
			if( !( ( IDictionary )this._myConfig ).Contains( key ) || ( int )this._netConfig[ key ][ "version" ] != ( int )this._myConfig[ key ][ "version" ] )
			{
				nodes.Add( key );
			}
		}
		return nodes.ToArray();
	}

	public void setLanguage( SystemLanguage sls )
	{
		switch( sls )
		{
			case SystemLanguage.French: //14
				this.FileName = "FR";
				break;
			case SystemLanguage.German://15
				this.FileName = "DE";
				break;
			case SystemLanguage.Italian:
				this.FileName = "IT";
				break;
			case SystemLanguage.Japanese:
				this.FileName = "JP";
				break;
			case SystemLanguage.Korean:
				this.FileName = "KR";
				break;
			case SystemLanguage.Arabic:
				this.FileName = "AE";
				break;
			case SystemLanguage.English:
				this.FileName = "EN";
				break;
			case SystemLanguage.Spanish:
				this.FileName = "ES";
				break;
			case SystemLanguage.Russian:
				this.FileName = "RU";
				break;
			case SystemLanguage.Portuguese:
				this.FileName = "PT";
				break;
			case SystemLanguage.Chinese:
				this.FileName = "ZH";
				break;
			case SystemLanguage.Thai:
				this.FileName = "TH";
				break;
			case SystemLanguage.Vietnamese:
				this.FileName = "VN";
				break;
			case SystemLanguage.Indonesian:
				this.FileName = "ID";
				break;          
			// Unlisted system languages get the same file as English.
			default:
				this.FileName = "EN";
				break;
		}

	}

	public string Get( string key )
	{
		if( this._MyLanguageNode != null && this._MyLanguageNode.Contains( key ) )
		{
			return ( string )this._MyLanguageNode[ key ];
		}
		return "null";
	}

	public void OpenUAT()
	{
		// UAT text lives in a separate config entry named after the current language key plus a
		// fixed suffix.
		string key = this._FileName + "_UNIT_AND_TECH";
		this.UATdata = JsonMapper.ToObject( FileHelper.OpenFile( Application.persistentDataPath + ( string )this._myConfig[ key ][ "FilePath" ] , ( string )this._myConfig[ key ][ "FileName" ] ) )[ "Language" ];
	}

	public string GetUatName( string key )
	{
		if( this.UATdata != null && this.UATdata.Contains( key + "_NAME" ) )
		{
			return ( string )this.UATdata[ key + "_NAME" ];
		}
		return "null";
	}

	public string GetUatDescribe( string key )
	{
		if( this.UATdata != null && this.UATdata.Contains( key + "_DESCRIBE" ) )
		{
			return ( string )this.UATdata[ key + "_DESCRIBE" ];
		}
		return "null";
	}

	public void OpenChapterData( string Chapter )
	{
		string chapterFileName = this._FileName + "_LAT_DETAIL_" + Chapter;
		// The chapter file is reloaded only when the language or chapter changes; a chapter absent
		// from the config gets an empty node instead of a file.
		if( !chapterFileName.Equals( this._ChapterFileName ) )
		{
			if( this._myConfig.Contains( chapterFileName ) )
			{
				this.ChapterData = JsonMapper.ToObject( FileHelper.OpenFile( Application.persistentDataPath + ( string )this._myConfig[ chapterFileName ][ "FilePath" ] , ( string )this._myConfig[ chapterFileName ][ "FileName" ] ) )[ "Language" ];
			}
			else
			{
				this.ChapterData = new JsonData();
			}
			this._ChapterFileName = chapterFileName;
		}
	}

	public string GetLATName( string key )
	{
		if( this.ChapterData.Contains( key + "_NAME" ) )
		{
			return ( string )this.ChapterData[ key + "_NAME" ];
		}
		return "null";
	}

	public string GetLATDescribe( string key )
	{
		if( this.ChapterData.Contains( key + "_DESCRIBE" ) )
		{
			return ( string )this.ChapterData[ key + "_DESCRIBE" ];
		}
		return "null";
	}
}

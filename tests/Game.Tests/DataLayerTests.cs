/*
 * Runs the game's data classes directly, with no scripted UI, and checks their outputs against
 * hand-built inputs. Covered are LZMA file and byte-array round trips and the resource update
 * coroutine, which downloads missing categories and replaces the local config. Also covered are
 * the unit-stat formulas of the adapter, Base64 encryption, PvP JSON commands (also under a
 * comma-decimal culture), protobuf move batches, and JSON-to-DatabaseObject conversion. The last
 * test feeds those DatabaseObject tables into DataManger. The update test writes into the
 * persistent data path and reaches private members by reflection; the culture test restores the
 * thread's culture in a finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;
using NetworkDataManagement;
using PlayerIOClient;
using Xunit;

// The data layer through the game's own classes: LZMA files, resource updates, stored data and its parsers,
// encryption, PvP commands and protobuf batches.
public class DataLayerTests
{
	/// <summary>
	/// Packs a repetitive payload into a file, then unpacks it twice: from the file path and from
	/// its bytes held in memory, so both DecompressFileLZMA overloads must give back the same
	/// bytes.
	/// </summary>
	[Fact]
	public void Compression_LzmaFileAndBytes_RoundTrip()
	{
		// A fresh temporary folder per run keeps the fixed file names below from clashing with
		// other runs.
		string dir = Directory.CreateTempSubdirectory("lzma").FullName;
		// Twenty bytes repeated 500 times plus "end" make 10,003 bytes, repetitive enough that the
		// packed file must come out smaller.
		byte[] original = System.Text.Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("tank,infantry,plane;", 500)) + "end");
		File.WriteAllBytes(Path.Combine(dir, "in.txt"), original);

		Compression.instance.CompressFileLZMA(Path.Combine(dir, "in.txt"), Path.Combine(dir, "in.lzma"));
		Compression.instance.DecompressFileLZMA(Path.Combine(dir, "in.lzma"), Path.Combine(dir, "out.txt"));
		byte[] packed = File.ReadAllBytes(Path.Combine(dir, "in.lzma"));
		Compression.instance.DecompressFileLZMA(packed, Path.Combine(dir, "out2.txt"));

		Assert.True(packed.Length < original.Length);
		// The compressor writes the uncompressed size as an 8-byte integer after the first 5
		// header bytes, so reading at offset 5 must give 10,003.
		Assert.Equal(original.LongLength, BitConverter.ToInt64(packed, 5));
		Assert.Equal(original, File.ReadAllBytes(Path.Combine(dir, "out.txt")));
		Assert.Equal(original, File.ReadAllBytes(Path.Combine(dir, "out2.txt")));
	}

	/// <summary>
	/// Runs FileSynchronizationTool's private Wait coroutine with a callback that records each step
	/// as its key followed by its arguments, so the final step can be checked.
	/// </summary>
	[Fact]
	public void ResourceUpdate_NewCategoryOnTheServer_DownloadedAndTheConfigReplaced()
	{
		// The local config lacks the server's "Scenes" (the server's files: the shipped GameFS folder).
		string dir = UnityEngine.Application.persistentDataPath, config = Path.Combine(dir, "config.txt");
		// The local config has a compile/resources version and a Language section but no Scenes
		// entry, so the server's config holds a category the client lacks.
		File.WriteAllText(config, "{\"Version\":{\"compile\":1,\"resources\":1},\"Language\":{\"Version\":2}}");
		// The update needs yahooNetwork's client; an existing one is kept, otherwise a new Client
		// is written into the private field.
		FieldInfo client = typeof(yahooNetwork).GetField("_myClient", BindingFlags.NonPublic | BindingFlags.Instance);
		client.SetValue(yahooNetwork.instance, client.GetValue(yahooNetwork.instance) ?? new Client("simpleplayer1"));
		FileSynchronizationTool tool = new FileSynchronizationTool();
		List<string> steps = new List<string>();
		// Wait is private and looked up by its parameter types, so the overload taking a CallBack
		// is the one invoked.
		IEnumerator update = (IEnumerator)typeof(FileSynchronizationTool).GetMethod("Wait", BindingFlags.NonPublic | BindingFlags.Instance, new[] { typeof(CallBack) })
			.Invoke(tool, new object[] { (CallBack)((key, args) => steps.Add(key + " " + string.Join(" ", args))) });
		// Calling MoveNext until it returns false runs the whole coroutine synchronously; anything
		// it yields is ignored.
		while (update.MoveNext()) { }

		Assert.Equal("END 更新完成 点击确定重新开始游戏", steps.Last());
		Assert.True(File.Exists(Path.Combine(dir, "assets", "Scenes", "Test.unity3d")));
		// The replaced local config must equal the server's assets/config.txt, compared with
		// surrounding whitespace trimmed.
		Assert.Equal(File.ReadAllText(Path.Combine(GameFS.Folder, "assets", "config.txt")).Trim(), File.ReadAllText(config).Trim());

		// A later launch reads the config and leaves the file free.
		UnityEngine.PlayerPrefs.SetInt("First", 1);
		tool.initResources();
		// Opening with FileShare.None throws if any handle to the config is still open, so this
		// line fails the test when initResources leaves the file open.
		using (File.Open(config, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
		// Version 2 of Scenes can only have come from the server's config now stored locally.
		Assert.Equal(2, (int)ResourceManagement.instance.MyConfig["Scenes"]["Version"]);
	}

	/// <summary>
	/// DeleteFile reports success with true and the file is gone from the folder afterwards.
	/// </summary>
	[Fact]
	public void FileHelper_DeleteFile_DeletesTheFileInTheFolder()
	{
		string dir = Directory.CreateTempSubdirectory("files").FullName;
		File.WriteAllText(Path.Combine(dir, "old.txt"), "x");

		Assert.True(FileHelper.DeleteFile(dir, "old.txt"));
		Assert.False(File.Exists(Path.Combine(dir, "old.txt")));
	}

	[Fact]
	public void DataAdapter_GetUnitData_PricesTimesAndAttributes()
	{
		// The adapter reads both UserUnitStats and UserUnitData from the store passed in, so a
		// bare store holding one unit is enough.
		DataStorageManagement data = new DataStorageManagement();
		// The two constructor values come back below as the unlock price 100 and the update
		// maximum 10.
		UnitDataCollection stats = new UnitDataCollection(100, 10);
		stats.Attribute.Add("P001", 10f);
		stats.Ratio.Add("P001", 1f);
		stats.Attribute.Add("P005", 15f);
		data.UserUnitStats.Add("U001", stats);
		data.UserUnitData.Add("U001", new UserUnitData { Level = 3, UnlockState = 1 });
		// The add-on is keyed by the unit ID plus "E001"; its level feeds the damage formula.
		data.UserUnitData.Add("U001E001", new UserUnitData { Level = 1, UnlockState = 1 });
		DataAdapterManagement adapter = new DataAdapterManagement();

		Assert.Equal(80, adapter.getUnitData("U001", UnitDataType.DATA_UNIT_PRICES, data));         // 100 × 0.1 × (6 + 2)
		Assert.Equal(3840, adapter.getUnitData("U001", UnitDataType.DATA_UNIT_UPDATE_TIME, data));  // (6 + 2)² × 60
		Assert.Equal(100, adapter.getUnitData("U001", UnitDataType.DATA_UNIT_UNLOCK_PRICES, data));
		Assert.Equal(10, adapter.getUnitData("U001", UnitDataType.DATA_UNIT_UPDATE_MAX, data));
		// Fire range (P005) has no ratio entry and comes back as the stored 15, unchanged by the
		// level.
		Assert.Equal(15f, adapter.getUnitData("U001", UnitDataType.DATA_ATTRIBUTE_FIRERANGE, data));
		// Level 3, add-on level 1, ratio 1: 10 + 1/3 + 3 × 5/3 = 15.333…
		Assert.Equal(15.3333f, (float)adapter.getUnitData("U001", UnitDataType.DATA_ATTRIBUTE_DAMAGE, data), 3);
		Assert.Equal(3, adapter.getUnitData("U001", UnitDataType.DATA_UNIT_LEVEL, data));
		// An unknown unit ID gives -1 instead of throwing.
		Assert.Equal(-1, adapter.getUnitData("U999", UnitDataType.DATA_UNIT_LEVEL, data));
	}

	[Fact]
	public void Encryption_EncodeDecode_RoundTrip()
	{
		// Encode must change the text and Decode must restore it exactly, spaces included.
		string coded = encryption.Encode("pass word 123");

		Assert.NotEqual("pass word 123", coded);
		Assert.Equal("pass word 123", encryption.Decode(coded));
		// Text that is not valid Base64 makes Decode return null rather than throw.
		Assert.Null(encryption.Decode("not base64!"));
	}

	[Fact]
	public void PVPCommands_BuildListAndParseServerCommands()
	{
		// AddCommand calls queue items; each Get call writes its queue as {"Command":[...]} and
		// empties it, so a second Get would not resend the same items.
		PVPCommandJsonManage commands = new PVPCommandJsonManage();
		commands.AddCommandCreate("U001", "simpleA", 7, 2, "tank", 1.5f, 0f, -3f, 90f);
		commands.AddCommandAttack("simpleA", 7, "simpleB", 9, 12.5f, "Bullet");

		// Ints are written as JSON numbers (IID, BUID) while floats are written as strings ("1.5",
		// "12.5").
		JsonData create = JsonMapper.ToObject(commands.GetCommandCreate())["Command"];
		JsonData attack = JsonMapper.ToObject(commands.GetCommandAttack())["Command"];
		Assert.Equal(1, create.Count);
		Assert.Equal("simpleA", (string)create[0]["CID"]);
		Assert.Equal(7, (int)create[0]["IID"]);
		Assert.Equal("1.5", (string)create[0]["PX"]);
		Assert.Equal(9, (int)attack[0]["BUID"]);
		Assert.Equal("12.5", (string)attack[0]["AD"]);
		// Both queues are empty after the Get calls.
		Assert.Empty(commands.CreateItems);
		Assert.Empty(commands.Attackitems);

		List<CreateUnit> units = new List<CreateUnit>();
		// Parsing appends to the caller's list, turning string-held numbers such as "4.5" and
		// "180" into floats.
		commands.ParseCommandCreate(units, "{\"Command\":[{\"CID\":\"simpleB\",\"UID\":3,\"TID\":1,\"IN\":\"plane\",\"HP\":\"80\",\"MS\":\"4.5\",\"PX\":\"1\",\"PY\":\"2\",\"PZ\":\"3\",\"AY\":\"180\"}]}");
		List<DamageItem> damages = new List<DamageItem>();
		// BUID becomes the damaged unit (BeingAttacked) and HP its new hit points, 55.5.
		commands.ParseCommandDamage(damages, "{\"Command\":[{\"BUID\":3,\"BAID\":\"simpleB\",\"AID\":\"simpleA\",\"HP\":\"55.5\"}]}");

		Assert.Single(units);
		Assert.Equal("simpleB", units[0].CreatorID);
		Assert.Equal(3, units[0].UnitID);
		Assert.Equal("plane", units[0].instantieName);
		Assert.Equal(4.5f, units[0].MovementSpeed);
		Assert.Equal(180f, units[0].AngleY);
		Assert.Single(damages);
		Assert.Equal(3, damages[0].BeingAttacked);
		Assert.Equal(55.5f, damages[0].HP);
	}

	/// <summary>
	/// Under de-DE, 1.5 would print as "1,5" with the culture's default formatting; commands must
	/// still be written and read with a decimal point.
	/// </summary>
	[Fact]
	public void PVPCommands_OnADeviceWithCommaDecimals_WriteAndReadPointNumbers()
	{
		// The current culture is saved so the finally block can put it back.
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			PVPCommandJsonManage commands = new PVPCommandJsonManage();
			commands.AddCommandCreate("U001", "simpleA", 7, 2, "tank", 1.5f, 0f, -3f, 90f);
			commands.AddCommandAttack("simpleA", 7, "simpleB", 9, 12.5f, "Bullet");
			List<CreateUnit> units = new List<CreateUnit>();
			commands.ParseCommandCreate(units, "{\"Command\":[{\"CID\":\"simpleB\",\"UID\":3,\"TID\":1,\"IN\":\"plane\",\"HP\":\"80\",\"MS\":\"4.5\",\"PX\":\"1.5\",\"PY\":\"2\",\"PZ\":\"3\",\"AY\":\"180\"}]}");
			List<DamageItem> damages = new List<DamageItem>();
			commands.ParseCommandDamage(damages, "{\"Command\":[{\"BUID\":3,\"BAID\":\"simpleB\",\"AID\":\"simpleA\",\"HP\":\"55.5\"}]}");

			Assert.Equal("1.5", (string)JsonMapper.ToObject(commands.GetCommandCreate())["Command"][0]["PX"]);
			Assert.Equal("12.5", (string)JsonMapper.ToObject(commands.GetCommandAttack())["Command"][0]["AD"]);
			// Speed and position are compared as one tuple so both are checked in a single
			// assertion.
			Assert.Equal((4.5f, 1.5f), (units[0].MovementSpeed, units[0].PointX));
			Assert.Equal(55.5f, damages[0].HP);
		}
		finally
		{
			// Restoring the culture keeps de-DE formatting from leaking into later tests on this
			// thread.
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void Serialization_ProtobufMoveBatch_RoundTrip()
	{
		// Each setData call appends one entry to the batch; getData reads an entry by its index.
		NewMoveData batch = new NewMoveData();
		batch.setUserID("simpleA");
		batch.setData(4, 1f, 2f, 3f);
		batch.setData(5, -1.5f, 0f, 8.25f);

		// Serializes to protobuf bytes and reads them back into a new batch.
		NewMoveData back = Serialization.P_Deserialize<NewMoveData>(Serialization.P_Serialize<NewMoveData>(batch));

		Assert.Equal("simpleA", back.userID);
		Assert.Equal(2, back.getCount());
		// Index 1 is the second entry added; getData returns true and fills the out values when
		// the index exists.
		Assert.True(back.getData(out int id, out float x, out float y, out float z, 1));
		Assert.Equal((5, -1.5f, 0f, 8.25f), (id, x, y, z));
	}

	/// <summary>
	/// Only top-level objects become tables, so the scalar "Skipped" is dropped and a single table
	/// remains.
	/// </summary>
	[Fact]
	public void DataGenerator_JsonToDatabaseObjects_WithValueTypes()
	{
		Dictionary<string, DatabaseObject> tables = new Dictionary<string, DatabaseObject>();
		new DataGenerator().toDataBase("{\"GameConfig\":{\"IP\":\"127.0.0.1\",\"NetWork\":false,\"DelayTime\":300,\"Weaken\":0.5,\"Big\":5000000000," +
			"\"Channel\":{\"alipay\":\"Alipay\"},\"Ports\":[8184,null,1.5,\"x\",true],\"Empty\":null},\"Skipped\":3}", tables);

		DatabaseObject config = Assert.Single(tables).Value;
		Assert.IsType<string>(config.GetValue("IP"));
		Assert.IsType<bool>(config.GetValue("NetWork"));
		Assert.IsType<int>(config.GetValue("DelayTime"));
		Assert.IsType<float>(config.GetValue("Weaken"));
		// 5,000,000,000 is above int.MaxValue (2,147,483,647), so it is stored as a long while 300
		// stays an int.
		Assert.IsType<long>(config.GetValue("Big"));
		Assert.Equal("Alipay", config.GetObject("Channel").GetString("alipay"));
		DatabaseArray ports = config.GetArray("Ports");
		// Five array entries become four: null is skipped and the others keep their order and
		// types (int, float, string, bool).
		Assert.Equal(new object[] { 8184, 1.5f, "x", true }, Enumerable.Range(0, ports.Count).Select(i => ports[i]));
		// A JSON null value becomes an empty DatabaseObject rather than a missing key.
		Assert.Equal(0, config.GetObject("Empty").Count);
	}

	/// <summary>
	/// Builds the server's tables from one JSON document, stores GameConfig first, then passes the
	/// other tables to initialization and queries DataManger's getters.
	/// </summary>
	[Fact]
	public void AnalyticalData_FillsTheStoreDataMangerAnswersFrom()
	{
		Dictionary<string, DatabaseObject> r = new Dictionary<string, DatabaseObject>();
		new DataGenerator().toDataBase(@"{
			""GameConfig"": { ""IP"": ""10.0.0.1"", ""NetWork"": true, ""DelayTime"": 250, ""Teamlist"": 4, ""FatigueLimit"": 60,
				""Weaken"": 0.8, ""ADCooldownTime"": 30, ""Channel"": { ""alipay"": ""Alipay"" } },
			""DataBase"": { ""Unit"": [""U001"", ""U002""], ""Science"": [""S101""], ""Extend"": [""U001E001""], ""CreateUnit"": [""Tank""],
				""IconName"": [""tank_icon""], ""Audio"": [""boom""], ""Flame"": [""fire""], ""Bullet"": [""shell""] },
			""unitDataCollection"": { ""U001"": { ""UnlockPrice"": 100, ""UpdateStatus"": 10, ""Attribute"": { ""P007"": 50 }, ""Ratio"": { ""P007"": 1.5 } } },
			""PreData"": { ""U002"": { ""Unit"": { ""U001"": 2 } }, ""S101"": { ""Unit"": { ""U001"": 5 } } },
			""player"": { ""Unit"": { ""U001"": 3, ""U002"": 1 }, ""Science"": {}, ""Extend"": { ""U001E001"": 1 }, ""DevelopmentTime"": {},
				""Resource"": { ""R001"": 500, ""R002"": 20, ""R003"": 7 }, ""Teamlist"": [""U001""] },
			""AttackScenario"": { ""A1"": { ""Audio"": 0, ""Bullet"": { ""BulletName"": 0, ""BulletType"": 2 } } },
			""UnitsCreateData"": { ""Tank"": { ""UID"": ""U001"", ""Cost"": 100, ""BuildTime"": 5, ""ModelName"": ""tank"", ""TeamUnit"": 3, ""FriendState"": true,
				""IconIndex"": 0, ""isTeamUnit"": true, ""UnitArmType"": 0, ""RotateTuret"": true, ""TurretSpeed"": 90, ""AttackSchema"": [""A1""], ""Weights"": [1] } },
			""ChargeItem"": { ""CC0001"": { ""amount"": 600, ""subject"": ""Gold"", ""body"": ""60 gold"", ""type"": 1, ""result"": 60 } } }", r);
		// An upgrade end time one hour ahead is set directly, since JSON text cannot carry a
		// DateTime; it is what puts U002 into the update state.
		r["player"].GetObject("DevelopmentTime").Set("U002", DateTime.UtcNow.AddHours(1));

		DataManger data = DataManger.instance;
		data.SaveConfig(r["GameConfig"]);
		// The tables go in this order; the second argument is null here.
		data.initialization(new[] { r["DataBase"], r["unitDataCollection"], r["PreData"], r["player"], r["AttackScenario"], r["UnitsCreateData"], r["ChargeItem"] }, null);

		// Index 1 of GetConfig returns the IP from GameConfig.
		Assert.Equal("10.0.0.1", data.GetConfig(1));
		Assert.Equal("Alipay", data.Channel()["alipay"]);
		Assert.Equal(4, data.getData(string.Empty, UnitDataType.DATA_UNIT_TEAM_LIST_MAX));
		// The player's money is resource R001, 500.
		Assert.Equal(500, data.getData(string.Empty, UnitDataType.DATA_UNIT_USER_MONEY));
		Assert.Equal(3, data.getData("U001", UnitDataType.DATA_UNIT_LEVEL));
		// S101 is listed under DataBase Science but absent from the player's Science, so its
		// unlock state is 0.
		Assert.Equal(0, data.getData("S101", UnitDataType.DATA_UNIT_UNLOCK_STATE));
		Assert.Equal((int)UnitState.UNIT_NO_MEET, data.getData("S101", UnitDataType.DATA_UNIT_STATE));   // needs U001 at 5
		Assert.Equal((int)UnitState.UNIT_UPDATE, data.getData("U002", UnitDataType.DATA_UNIT_STATE));    // upgrade timer running
		Assert.True(data.GetEndTime().ContainsKey("U002"));
		Assert.Equal(100, data.getData("U001", UnitDataType.DATA_UNIT_UNLOCK_PRICES));
		Assert.Equal(new List<string> { "Tank" }, data.getDataNameList("CreateUnit"));
		Assert.Equal(new List<string> { "U001" }, data.getTeamlist());
		// Index 1 returns the attack schemes; BulletName 0 indexes the Bullet list, whose only
		// name is "shell".
		Assert.Equal("shell", data.getData<Dictionary<string, SchemeData>>(1)["A1"].bulletName);
		Assert.Equal(GoodsType.TYPE_GOLD, data.getChargeItem()["CC0001"].type);
		item tank = new item();
		Assert.True(data.getItemData("Tank", tank));
		// The item's name comes from IconIndex 0 into the IconName list ("tank_icon") and its team
		// number from TeamUnit 3.
		Assert.Equal(("U001", "tank", "tank_icon", 3), (tank.UID, tank.unit, tank.name, tank.TeamUnitNumber));
	}
}

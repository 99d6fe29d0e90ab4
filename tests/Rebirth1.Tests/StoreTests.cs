/*
 * Each test resets the game with an address nothing answers, places the resident components in a
 * scene and makes sure the config table exists. It then feeds rows through
 * RequestHelper.updateTables as a reply's tables would arrive, and reads them back by key.
 */
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;
using UnityLibs;
using Xunit;

// The local store: a reply's "tables" go through CommitterFactory, CommitBarrier and Database into SQLite.
public class StoreTests
{
	static void Resident()
	{
		Game.Reset("http://127.0.0.1:1");
		Game.Scene(typeof(gv), typeof(DatabaseConnection), typeof(Database), typeof(QueryStack), typeof(PushNotification));
		var config = new Config();
		// The table is created only when it is missing.
		if (!Database.Instance.exists(config.TableName)) Database.Instance.create(config.TableName, config.Schemas.ToArray());
	}

	static void Commit(params Dictionary<string, object>[] rows)
	{
		bool done = false;
		// The rows go under the table name "config". The callback sets done, and StepUntil steps
		// until the commit finishes.
		RequestHelper.updateTables(new Dictionary<string, object> { { "config", new List<object>(rows) } }, () => done = true);
		Assert.True(Game.StepUntil(() => done));
	}

	static Config Read(string key)
	{
		// A single equality condition on key. When no row matches, the result is null, which
		// ARowMarkedDeletedIsRemoved relies on.
		return Database.Instance.get<Config>(new[] { new Column("key", key, Column.ConditionType.Eq, Column.ConjuctionType.And) });
	}

	[Fact]
	public void ARowFromARepliesTablesIsStoredAndReplaced()
	{
		Resident();
		Commit(new Dictionary<string, object> { { "key", "server_time" }, { "value", "2026/01/01 00:00:00" } });
		Commit(new Dictionary<string, object> { { "key", "server_time" }, { "value", "it's later" } });
		Assert.Equal("it's later", Read("server_time").Value);
	}

	[Fact]
	public void ARowMarkedDeletedIsRemoved()
	{
		Resident();
		Commit(new Dictionary<string, object> { { "key", "a" }, { "value", "1" } }, new Dictionary<string, object> { { "key", "b" }, { "value", "2" } });
		Commit(new Dictionary<string, object> { { "key", "a" }, { "value", "1" }, { "deleted", true } });
		Assert.Null(Read("a"));
		Assert.Equal("2", Read("b").Value);
	}
}

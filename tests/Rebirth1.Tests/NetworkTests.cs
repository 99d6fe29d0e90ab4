/*
 * Calls RequestHelper directly, without the screens. Resident builds a scene with only the
 * resident components, each test passes a listener object, and StepUntil runs frames until that
 * listener holds a response or a failure code. Listeners start with Failed at -1, so any code of 0
 * or above both ends the wait and marks a failure.
 */
using System.Collections.Generic;
using Rebirth1.Network;
using UnityEngine;
using Xunit;

// The client's requests over the wire (Cipher, HttpClient, DefaultHttpRequest, responses, gv) against the server stand-in.
public class NetworkTests : IClassFixture<GameServer>
{
	readonly GameServer server;
	public NetworkTests(GameServer server) { this.server = server; }

	class Login : LoginListener.IEventListener
	{
		public LoginResponse Response;
		public int Failed = -1;
		public void onLogin(LoginResponse response) { Response = response; }
		public void onLoginFailed(int errorCode) { Failed = errorCode; }
		public void onLoginProgress(float progress) { }
	}

	class Create : CreateCharacterListener.IEventListener
	{
		public bool Done;
		public int Failed = -1;
		public void onCreateCharacter(CreateCharacterResponse response) { Done = true; }
		public void onCreateCharacterFailed(int errorCode) { Failed = errorCode; }
		public void onCreateCharacterProgress(float progress) { }
	}

	class Rename : ChangeNameListener.IEventListener
	{
		public bool Done;
		public int Failed = -1;
		public void onChangeName(ChangeNameResponse response) { Done = true; }
		public void onChangeNameFailed(int errorCode) { Failed = errorCode; }
	}

	void Resident()
	{
		Game.Reset(server.Url);
		Game.Scene(typeof(gv), typeof(DatabaseConnection), typeof(Database), typeof(UnityLibs.QueryStack), typeof(PushNotification));
	}

	[Fact]
	public void LoginGivesANewUserASession()
	{
		Resident();
		var login = new Login();
		RequestHelper.login(login, false);
		Assert.True(Game.StepUntil(() => login.Response != null || login.Failed >= 0));
		Assert.Equal(-1, login.Failed);
		Assert.Equal(LoginResponse.UserState.Newer, login.Response.State);
		Assert.False(string.IsNullOrEmpty(gv.Instance.SessionId));
	}

	[Fact]
	public void UnreachableServerGivesTheNetworkError()
	{
		// Nothing listens on port 1 of the loopback address, so the connection fails and the
		// listener gets the network connection error code.
		Game.Reset("http://127.0.0.1:1");
		Game.Scene(typeof(gv), typeof(DatabaseConnection), typeof(Database), typeof(UnityLibs.QueryStack), typeof(PushNotification));
		var login = new Login();
		RequestHelper.login(login, false);
		Assert.True(Game.StepUntil(() => login.Response != null || login.Failed >= 0));
		Assert.Equal((int)ErrorCode.Error_Network_Connection_Failed, login.Failed);
	}

	[Fact]
	public void ACreatedCharacterLogsInWithItsName()
	{
		Resident();
		var login = new Login();
		RequestHelper.login(login, false);
		Assert.True(Game.StepUntil(() => login.Response != null));
		var create = new Create();
		// The character is created on the session that the first login left in gv.
		RequestHelper.createCharacter(create, "Rider");
		Assert.True(Game.StepUntil(() => create.Done || create.Failed >= 0));
		Assert.Equal(-1, create.Failed);

		// A second login of the same stored user now reports the tutorial as not started and loads
		// the created name into gv.
		var again = new Login();
		RequestHelper.login(again, false);
		Assert.True(Game.StepUntil(() => again.Response != null));
		Assert.Equal(LoginResponse.UserState.Unstarted_Tutorial, again.Response.State);
		Assert.Equal("Rider", gv.Instance.My.Name);
	}

	[Fact]
	public void TheKeepAliveTimerPostsAfterLogin()
	{
		Resident();
		// RegularHttpRequest is not among Resident's components, so it is added by hand; once
		// login has a session, it posts /keep_alive within 3000 frames.
		new GameObject("RegularHttpRequest").AddComponent<RegularHttpRequest>();
		var login = new Login();
		RequestHelper.login(login, false);
		Assert.True(Game.StepUntil(() => login.Response != null));
		Assert.True(Game.StepUntil(() => System.Linq.Enumerable.Any(server.Log, l => l.Contains("/keep_alive")), 3000));
	}

	[Fact]
	public void AStaleSessionIsRefused()
	{
		Resident();
		// A session id the server never issued makes the rename fail with the session time-out
		// code, and onChangeName is never called.
		gv.Instance.SessionId = "stale";
		var rename = new Rename();
		RequestHelper.changeName(rename, "Other");
		Assert.True(Game.StepUntil(() => rename.Done || rename.Failed >= 0));
		Assert.Equal(ErrorCode.Error_Session_Time_Out, rename.Failed);
	}
}

// A bike the server creates is stored whole; decomposing it takes the row out again (the tables' delete flag).
public class BikeTests : IClassFixture<GameServer>
{
	readonly GameServer server;
	public BikeTests(GameServer server) { this.server = server; }

	/// <summary>
	/// One listener for every call of the test: success callbacks set Last, failures set Failed,
	/// and the bike list lands in Bikes; onGetBikeListFailed gets no code, so it sets 0.
	/// </summary>
	class Calls : LoginListener.IEventListener, CreateBikeListener.IEventListener, DecomposeBikeListener.IEventListener, GetBikeListListener.IEventListener
	{
		public List<Rebirth1.Model.Bike> Bikes;
		public void onGetBikeList(List<Rebirth1.Model.Bike> list) { Bikes = list; }
		public void onGetBikeListFailed() { Failed = 0; }
		public object Last;
		public int Failed = -1;
		public void onLogin(LoginResponse response) { Last = response; }
		public void onLoginFailed(int errorCode) { Failed = errorCode; }
		public void onLoginProgress(float progress) { }
		public void onCreateBike(CreateBikeResponse response) { Last = response; }
		public void onCreateBikeFailed(int errorCode) { Failed = errorCode; }
		public void onDecomposeBike(DecomposeBikeResponse response) { Last = response; }
		public void onDecomposeBikeFailed(int errorCode) { Failed = errorCode; }
		/// <summary>
		/// Waits for the pending call, asserts that it did not fail, then clears Last so the next
		/// Wait needs a new reply. Failed is never reset, so one failed call fails every later Wait
		/// too.
		/// </summary>
		public void Wait() { Assert.True(Game.StepUntil(() => Last != null || Failed >= 0)); Assert.Equal(-1, Failed); Last = null; }
	}

	[Fact]
	public void ACreatedBikeIsStoredAndADecomposedOneRemoved()
	{
		Game.Reset(server.Url);
		Game.Scene(typeof(gv), typeof(DatabaseConnection), typeof(Database), typeof(UnityLibs.QueryStack), typeof(PushNotification));
		var calls = new Calls();
		RequestHelper.login(calls, false);
		calls.Wait();
		RequestHelper.createNewBike(calls, new Rebirth1.Model.UnlockBike { Id = "1001" });
		// This wait does not use Wait, because Wait clears Last, and the created bike must be read
		// from the response first.
		Assert.True(Game.StepUntil(() => calls.Last != null || calls.Failed >= 0));
		var bike = ((CreateBikeResponse)calls.Last).newBike;
		// Last is still set here, so this Wait returns at once, checks for no failure and clears
		// it.
		calls.Wait();
		Assert.Contains(Bikes(calls), b => b.Id == bike.Id);

		RequestHelper.DecomposeBike(calls, bike);
		calls.Wait();
		Assert.DoesNotContain(Bikes(calls), b => b.Id == bike.Id);
	}

	// The bike list as the screens read it, through RequestHelper.
	static List<Rebirth1.Model.Bike> Bikes(Calls calls)
	{
		// Cleared first, so the wait below can only end with this request's list.
		calls.Bikes = null;
		RequestHelper.getBikeList(calls);
		Assert.True(Game.StepUntil(() => calls.Bikes != null));
		return calls.Bikes;
	}
}

/*
 * Static entry points through which the game's screens read and change data, each reporting back
 * through a listener interface. Reads go to the local store, Database.Instance, either as get for
 * one row or getList for many, filtered by arrays of UnityLibs.Column conditions (name, value,
 * comparison, conjunction); null means no filter. Actions that change state wrap the caller's
 * listener in a call-specific listener object and pass it, with the arguments, to the matching
 * Request.send. Login first ensures every local table from getAllModels exists. It then reads the
 * stored server_time config row and caches it in gv.Instance.LoginSendServerTime, which the sync
 * and mission requests later send without reading the store again. Batches of rows given to
 * updateTables are matched to committers by table key, staged, and run together by CommitBarrier,
 * while a few user changes are written straight into gv.Instance.My.
 */
namespace Rebirth1.Network
{
    using Rebirth1.Model;
    using System;
    using System.Collections.Generic;
    using UnityLibs;

    /// <summary>
    /// Declares no fields; every member is static, so the state these methods read or change lives
    /// in gv.Instance, Database.Instance, or the request and listener objects they create. Any
    /// screen can call them without setup, apart from the login ordering described on login.
    /// </summary>
    public class RequestHelper
    {
        /// <summary>
        /// Starts the asset bundle fetch by wrapping the caller's listener in a LaunchListener and
        /// sending LaunchRequest. Unlike most server calls in this class it reads nothing from the
        /// local store first and takes no arguments besides the listener.
        /// </summary>
        public static void getAssetBundles(LaunchListener.IEventListener listener)
        {
            LaunchRequest.send(new LaunchListener(listener));
        }

        /// <summary>
        /// Looks up the single Config row whose key column equals the given key and hands it on. No
        /// null check is made here, so whatever the lookup yields for a missing key reaches
        /// onGetConfig unchanged; login and keepAlive show that this lookup can yield null.
        /// </summary>
        public static void getConfig(IGetConfigListener listener, string key)
        {
            // The result reaches the listener only through this callback passed to the store, so
            // callers receive it in onGetConfig, not as a return value.
            Database.Instance.get<Config>(delegate (Config result) {
                listener.onGetConfig(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("key", key, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Same single-row lookup as getConfig, matched on the event_id column, with no null check
        /// before onGetEventInfo.
        /// </summary>
        public static void getEventInfo(IGetEventInfoListener listener, string eventID)
        {
            Database.Instance.get<EventInfo>(delegate (EventInfo result) {
                listener.onGetEventInfo(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("event_id", eventID, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Loads every EventInfo row, passing null instead of a condition array, then keeps only
        /// the events whose date window contains the current game time.
        /// </summary>
        public static void getEventInfoList(GetEventInfoListListener.IEventListener listener)
        {
            Database.Instance.getList<EventInfo>(delegate (System.Collections.Generic.List<EventInfo> result) {
                // The window is inclusive at both ends. With StartDate 10:00 and EndDate 12:00, a
                // clock reading of 10:00 or 12:00 keeps the event and 12:00:01 drops it. The time
                // is read from gv.Instance.Now.DateTimeNow inside the predicate, once per
                // comparison. FindAll builds a new list, so the listener never gets the list the
                // store produced.
                listener.onGetEventInfoList(result.FindAll(x => DateTime.Compare(x.StartDate, gv.Instance.Now.DateTimeNow) <= 0 && DateTime.Compare(gv.Instance.Now.DateTimeNow, x.EndDate) <= 0));
            }, null);
        }

        /// <summary>
        /// Narrows the query to one mission category before applying the same inclusive date-window
        /// filter. The enum is sent as the text of its integer value, so a category whose value is
        /// 3 is matched as "3".
        /// </summary>
        public static void getEventInfoListByMissionCategory(GetEventInfoListListener.IEventListener listener, GameEnum.MissionCategory missionCategory)
        {
            Database.Instance.getList<EventInfo>(delegate (System.Collections.Generic.List<EventInfo> result) {
                listener.onGetEventInfoList(result.FindAll(x => DateTime.Compare(x.StartDate, gv.Instance.Now.DateTimeNow) <= 0 && DateTime.Compare(gv.Instance.Now.DateTimeNow, x.EndDate) <= 0));
            }, new UnityLibs.Column[] { new UnityLibs.Column("mission_category", ((int) missionCategory).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Matches any of several mission categories by adding one mission_category condition per
        /// array element. The rows that come back pass through the same date-window filter as
        /// getEventInfoList.
        /// </summary>
        public static void getEventInfoListByMissionCategory(GetEventInfoListListener.IEventListener listener, GameEnum.MissionCategory[] missionCategory)
        {
            // The column array is sized from the input. A null array therefore throws here, and an
            // empty one sends a zero-length condition array rather than null.
            UnityLibs.Column[] columnArray = new UnityLibs.Column[missionCategory.Length];
            for (int i = 0; i < columnArray.Length; i++)
            {
                // The first condition takes ConjuctionType.None and every later one takes Or, the
                // same None that the single-condition queries in this class give their only
                // column. For {A, B}, A is sent with None and B with Or.
                if (i == 0)
                {
                    columnArray[i] = new UnityLibs.Column("mission_category", ((int) missionCategory[i]).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None);
                }
                else
                {
                    columnArray[i] = new UnityLibs.Column("mission_category", ((int) missionCategory[i]).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.Or);
                }
            }
            Database.Instance.getList<EventInfo>(delegate (System.Collections.Generic.List<EventInfo> result) {
                listener.onGetEventInfoList(result.FindAll(x => DateTime.Compare(x.StartDate, gv.Instance.Now.DateTimeNow) <= 0 && DateTime.Compare(gv.Instance.Now.DateTimeNow, x.EndDate) <= 0));
            }, columnArray);
        }

        /// <summary>
        /// Loads every Information row unfiltered and passes the list on as the store returns it,
        /// without the date filtering used for events.
        /// </summary>
        public static void getInformationList(GetInformationListListener.IEventListener listener)
        {
            Database.Instance.getList<Information>(delegate (System.Collections.Generic.List<Information> result) {
                listener.onGetInformationList(result);
            }, null);
        }

        /// <summary>
        /// Must run before syncUserDataRequest and getMissionRequest, because both send
        /// gv.Instance.LoginSendServerTime and only this method sets it. isShowedLoginBonus
        /// defaults to false and is passed straight through to LoginRequest.
        /// </summary>
        public static void login(LoginListener.IEventListener listener, bool isShowedLoginBonus = false)
        {
            // Every session starts here, so the store's tables are made here before any reply brings rows.
            createDefaultTable();
            Config dataSchema = new Config();
            // Makes sure the Config table exists before the server_time lookup below reads from
            // it.
            if (!Database.Instance.exists(dataSchema.TableName))
            {
                Database.Instance.create(dataSchema.TableName, dataSchema.Schemas.ToArray());
            }
            Database.Instance.get<Config>(delegate (Config resurlt) {
                // A missing row yields an empty string. When no server_time row exists, for
                // example after truncateDefaultTable has emptied Config, login still goes ahead
                // and sends "" as the server time.
                string serverTime = (resurlt != null) ? resurlt.Value : string.Empty;
                Logger.info("====l==============================================ogin => serverTime=====" + serverTime);
                // Cached before the request goes out. Later sync and mission requests send this
                // exact value even if the stored row is replaced in the meantime, because they
                // read gv.Instance, not the store.
                gv.Instance.LoginSendServerTime = serverTime;
                LoginRequest.send(new LoginListener(listener), serverTime, isShowedLoginBonus);
            }, new UnityLibs.Column[] { new UnityLibs.Column("key", "server_time", Column.ConditionType.Eq, Column.ConjuctionType.And) });
        }

        /// <summary>
        /// Sends the server time cached by login rather than reading Config again. If login has not
        /// run in this session, whatever LoginSendServerTime currently holds is sent.
        /// </summary>
        public static void syncUserDataRequest(SyncUserDataListener.IEventListener listener)
        {
            SyncUserDataRequest.send(new SyncUserDataListener(listener), gv.Instance.LoginSendServerTime);
        }

        /// <summary>
        /// Uses the same cached login server time as syncUserDataRequest, with no store lookup, so
        /// it carries the same dependency on login having run first.
        /// </summary>
        public static void getMissionRequest(GetMissionListener.IEventListener listener)
        {
            GetMissionRequest.send(new GetMissionListener(listener), gv.Instance.LoginSendServerTime);
        }

        /// <summary>
        /// Repeats login's Config table check and server_time lookup but only passes the value to
        /// the request, leaving gv.Instance.LoginSendServerTime untouched. A missing row again
        /// becomes an empty string.
        /// </summary>
        public static void getSupportPageUrl(GetSupportPageUrlListener.IEventListener listener)
        {
            Config dataSchema = new Config();
            if (!Database.Instance.exists(dataSchema.TableName))
            {
                Database.Instance.create(dataSchema.TableName, dataSchema.Schemas.ToArray());
            }
            Database.Instance.get<Config>(delegate (Config resurlt) {
                string serverTime = (resurlt != null) ? resurlt.Value : string.Empty;
                GetSupportPageUrlRequest.send(new GetSupportPageUrlListener(listener), serverTime);
            }, new UnityLibs.Column[] { new UnityLibs.Column("key", "server_time", Column.ConditionType.Eq, Column.ConjuctionType.And) });
        }

        /// <summary>
        /// Like every server call here, wraps the caller's listener in a call-specific listener
        /// object that is handed to the request. The name goes through unchanged, and
        /// isTutorialSkip defaults to false.
        /// </summary>
        public static void createCharacter(CreateCharacterListener.IEventListener listener, string name, bool isTutorialSkip = false)
        {
            CreateCharacterRequest.send(new CreateCharacterListener(listener), name, isTutorialSkip);
        }

        /// <summary>
        /// Sends the tutorial type enum to the server through the wrapped listener. Nothing is
        /// written to the local store here.
        /// </summary>
        public static void updateTutorialProgressRequest(UpdateTutorialProgressListener.IEventListener listener, GameEnum.TutorialType tutorialType)
        {
            UpdateTutorialProgressRequest.send(new UpdateTutorialProgressListener(listener), tutorialType);
        }

        /// <summary>
        /// Takes no arguments beyond the listener; the request is sent as is.
        /// </summary>
        public static void getTutorialMateriaRequest(GetTutorialMateriaListener.IEventListener listener)
        {
            GetTutorialMateriaRequest.send(new GetTutorialMateriaListener(listener));
        }

        /// <summary>
        /// Sends the unlock definition object itself rather than an id.
        /// </summary>
        public static void createWeapon(CreateWeaponListener.IEventListener listener, UnlockWeapon weapon)
        {
            CreateWeaponRequest.send(new CreateWeaponListener(listener), weapon);
        }

        /// <summary>
        /// Like createWeapon, passes the whole owned Weapon object to the request rather than only
        /// its Id.
        /// </summary>
        public static void DecomposeWeapon(DecomposeWeaponListener.IEventListener listener, Weapon weapon)
        {
            DecomposeWeaponRequest.send(new DecomposeWeaponListener(listener), weapon);
        }

        /// <summary>
        /// Bike counterpart of createWeapon, sending the UnlockBike definition object.
        /// </summary>
        public static void createNewBike(CreateBikeListener.IEventListener listener, UnlockBike bike)
        {
            CreateBikeRequest.send(new CreateBikeListener(listener), bike);
        }

        /// <summary>
        /// Bike counterpart of DecomposeWeapon, sending the whole owned Bike object.
        /// </summary>
        public static void DecomposeBike(DecomposeBikeListener.IEventListener listener, Bike bike)
        {
            DecomposeBikeRequest.send(new DecomposeBikeListener(listener), bike);
        }

        /// <summary>
        /// Reads the stored server_time on every call, unlike the sync and mission requests, which
        /// reuse login's cached copy. It does not create the Config table first, and a missing row
        /// sends an empty string.
        /// </summary>
        public static void keepAlive(KeepAliveListener.IEventListener listener)
        {
            Database.Instance.get<Config>(delegate (Config config) {
                string value = (config != null) ? config.Value : string.Empty;
                KeepAliveRequest.send(new KeepAliveListener(listener), value);
            }, new UnityLibs.Column[] { new UnityLibs.Column("key", "server_time", Column.ConditionType.Eq, Column.ConjuctionType.And) });
        }

        /// <summary>
        /// Stores one config key/value and reports completion. Config.createConfig builds the row,
        /// its serialized columns become a single replace statement from SqlBuilder, and the
        /// one-statement list goes to Database.Instance.execute.
        /// </summary>
        public static void setConfig(ISetConfigListener listener, string key, string value)
        {
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            Config config = Config.createConfig(key, value);
            list.Add(UnityLibs.SqlBuilder.replace(config.TableName, config.serialize().ToArray(), null));
            // The listener is told only from execute's completion callback, so a getConfig issued
            // from inside onSetConfig runs after the statement list has been handed to the store.
            Database.Instance.execute(list, delegate {
                listener.onSetConfig();
            });
        }

        /// <summary>
        /// Creates a table, using the model's TableName and Schemas, for each model in getAllModels
        /// that the store reports as missing. Tables that already exist are left alone, so an
        /// edited Schemas list on an existing table is not applied by this method.
        /// </summary>
        public static void createDefaultTable()
        {
            System.Collections.Generic.List<ModelBase> allModels = RequestHelper.getAllModels();
            using (System.Collections.Generic.List<ModelBase>.Enumerator enumerator = allModels.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ModelBase current = enumerator.Current;
                    // Checking each table before creating it makes repeated calls harmless: a
                    // second call finds every table present and creates none.
                    if (!Database.Instance.exists(current.TableName))
                    {
                        Database.Instance.create(current.TableName, current.Schemas.ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// Truncates every table named by getAllModels. Config is in that list, so the stored
        /// server_time row goes too, and the next login, keepAlive or reward call falls back to
        /// sending an empty string.
        /// </summary>
        public static void truncateDefaultTable()
        {
            System.Collections.Generic.List<ModelBase> allModels = RequestHelper.getAllModels();
            using (System.Collections.Generic.List<ModelBase>.Enumerator enumerator = allModels.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ModelBase current = enumerator.Current;
                    Database.Instance.truncate(current.TableName);
                }
            }
        }

        /// <summary>
        /// Builds fresh instances of forty model types on each call. They are used only for their
        /// TableName and Schemas. List order is the order in which createDefaultTable and
        /// truncateDefaultTable visit the tables. A model type must be listed here for its table to
        /// be created at login or emptied on truncation.
        /// </summary>
        public static System.Collections.Generic.List<ModelBase> getAllModels()
        {
            System.Collections.Generic.List<ModelBase> list = new System.Collections.Generic.List<ModelBase>();
            list.Add(new Mission());
            list.Add(new Materia());
            list.Add(new Gift());
            list.Add(new Boss());
            list.Add(new UserIcon());
            list.Add(new Costume());
            list.Add(new Enemy());
            list.Add(new Bike());
            list.Add(new Item());
            list.Add(new Weapon());
            list.Add(new WeaponMateria());
            list.Add(new KeepAliveStore());
            list.Add(new Friend());
            list.Add(new FriendRequest());
            list.Add(new OtherUserMateria());
            list.Add(new Config());
            list.Add(new EventMission());
            list.Add(new ShopItem());
            list.Add(new Nationality());
            list.Add(new UnlockBike());
            list.Add(new UnlockBikeMaterial());
            list.Add(new UnlockWeapon());
            list.Add(new UnlockWeaponMaterial());
            list.Add(new Supporter());
            list.Add(new SupporterSkill());
            list.Add(new SupporterTalk());
            list.Add(new Chapter());
            list.Add(new ClearCondition());
            list.Add(new Reward());
            list.Add(new Information());
            list.Add(new EventInfo());
            list.Add(new WayOfTakeMaterial());
            list.Add(new Gimmick());
            list.Add(new Achievement());
            list.Add(new DailyMissionChapter());
            list.Add(new GemExchange());
            list.Add(new RouletteInfo());
            list.Add(new RunningRaid());
            list.Add(new RescueRaid());
            list.Add(new EndRaid());
            return list;
        }

        /// <summary>
        /// Applies a batch of table data. Each dictionary key goes to CommitterFactory.create, and
        /// keys for which it returns null are skipped without error. Each committer found is staged
        /// with its entry's value, and CommitBarrier.execute then runs them together and calls
        /// back.
        /// </summary>
        public static void updateTables(System.Collections.Generic.Dictionary<string, object> tables, CommitBarrier.CompleteCallback callback)
        {
            System.Collections.Generic.List<ICommitter> committers = new System.Collections.Generic.List<ICommitter>();
            using (System.Collections.Generic.Dictionary<string, object>.Enumerator enumerator = tables.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    System.Collections.Generic.KeyValuePair<string, object> current = enumerator.Current;
                    ICommitter committer = CommitterFactory.create(current.Key);
                    if (committer != null)
                    {
                        committers.Add(committer);
                        // The value is cast with as, so anything that is not exactly a
                        // List<object>, such as an object array or a typed list, is staged as null
                        // rather than throwing here.
                        committer.stage(current.Value as System.Collections.Generic.List<object>);
                    }
                }
            }
            // Runs even when no key produced a committer, passing an empty list. Staging of every
            // committer is finished before execution starts.
            CommitBarrier.execute(committers, callback);
        }

        /// <summary>
        /// Single-table form of updateTables. The caller chooses the committer directly, so no
        /// factory lookup happens and nothing is skipped. It is staged with entryValue before
        /// CommitBarrier.execute runs it.
        /// </summary>
        public static void updateTable(CommitterBase committer, System.Collections.Generic.List<object> entryValue, CommitBarrier.CompleteCallback callback)
        {
            System.Collections.Generic.List<ICommitter> committers = new System.Collections.Generic.List<ICommitter>();
            committers.Add(committer);
            committer.stage(entryValue);
            CommitBarrier.execute(committers, callback);
        }

        /// <summary>
        /// Answers synchronously from the in-memory user gv.Instance.My. Nothing is read from the
        /// store or the server, and the listener is called before this method returns.
        /// </summary>
        public static void getUserData(GetUserDataListener.IEventListener listener)
        {
            listener.onGetUserData(gv.Instance.My);
        }

        /// <summary>
        /// Loads every UserIcon row unfiltered and passes the list to the listener.
        /// </summary>
        public static void getUserIconList(GetUserIconListListener.IEventListener listener)
        {
            Database.Instance.getList<UserIcon>(delegate (System.Collections.Generic.List<UserIcon> result) {
                listener.onGetUserIconList(result);
            }, null);
        }

        /// <summary>
        /// Changes the equipped icon in memory only. The icon's Id and Name are copied onto
        /// gv.Instance.My.UserIcon and the listener is told at once, with no store write and no
        /// server request.
        /// </summary>
        public static void changeEquipUserIcon(ChangeEquipUserIconListener.IEventListener listener, UserIcon icon)
        {
            // icon must not be null, since the following lines read its Id and Name.
            DebugUtils.Assert(icon != null);
            gv.Instance.My.UserIcon.Id = icon.Id;
            gv.Instance.My.UserIcon.Name = icon.Name;
            listener.onChangeEquipUserIcon(icon);
        }

        /// <summary>
        /// Loads every Costume row unfiltered.
        /// </summary>
        public static void getUserCostumeList(GetUserCostumeListListener.IEventListener listener)
        {
            Database.Instance.getList<Costume>(delegate (System.Collections.Generic.List<Costume> result) {
                listener.onGetUserCostumeList(result);
            }, null);
        }

        /// <summary>
        /// Single Costume lookup on the id column; the result is passed on with no null check.
        /// </summary>
        public static void getUserCostume(GetUserCostumeListener.IEventListener listener, string id)
        {
            Database.Instance.get<Costume>(delegate (Costume result) {
                listener.onGetUserCostume(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("id", id, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Equips a costume locally. The in-memory user is updated first, then a KeepAliveStore row
        /// keyed user_costume_id is written, and the listener receives gv.Instance.My once that
        /// write completes.
        /// </summary>
        public static void changeCostume(GetUserDataListener.IEventListener listener, Costume costume)
        {
            gv.Instance.My.Costume.Id = costume.Id;
            gv.Instance.My.Costume.Name = costume.Name;
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            // Only the costume id goes into the stored row; the name is kept in memory alone.
            KeepAliveStore store = new KeepAliveStore("user_costume_id", costume.Id);
            list.Add(UnityLibs.SqlBuilder.replace(store.TableName, store.serialize().ToArray(), null));
            Database.Instance.execute(list, delegate {
                listener.onGetUserData(gv.Instance.My);
            });
        }

        /// <summary>
        /// Local counterpart of the server overload below. It follows the same steps as
        /// changeCostume under the key user_icon_id. Which overload runs depends on the listener's
        /// static type, GetUserDataListener here and ChangeUserIconListener below.
        /// </summary>
        public static void changeUserIcon(GetUserDataListener.IEventListener listener, UserIcon userIcon)
        {
            gv.Instance.My.UserIcon.Id = userIcon.Id;
            gv.Instance.My.UserIcon.Name = userIcon.Name;
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            KeepAliveStore store = new KeepAliveStore("user_icon_id", userIcon.Id);
            list.Add(UnityLibs.SqlBuilder.replace(store.TableName, store.serialize().ToArray(), null));
            Database.Instance.execute(list, delegate {
                listener.onGetUserData(gv.Instance.My);
            });
        }

        /// <summary>
        /// Server-side icon change. This method itself does not touch gv.Instance.My or the local
        /// store.
        /// </summary>
        public static void changeUserIcon(ChangeUserIconListener.IEventListener listener, UserIcon userIcon)
        {
            ChangeUserIconRequest.send(new ChangeUserIconListener(listener), userIcon);
        }

        /// <summary>
        /// The new name is forwarded unchanged; nothing local changes here.
        /// </summary>
        public static void changeName(ChangeNameListener.IEventListener listener, string name)
        {
            ChangeNameRequest.send(new ChangeNameListener(listener), name);
        }

        public static void changeSelfIntroduction(ChangeSelfIntroductionListener.IEventListener listener, string introduction)
        {
            ChangeSelfIntroductionRequest.send(new ChangeSelfIntroductionListener(listener), introduction);
        }

        /// <summary>
        /// Only the nationality id string is sent.
        /// </summary>
        public static void changeNationality(ChangeNationalityListener.IEventListener listener, string nationalityId)
        {
            ChangeNationalityRequest.send(new ChangeNationalityListener(listener), nationalityId);
        }

        /// <summary>
        /// The preset index is forwarded as an int, and this class does not check its range.
        /// </summary>
        public static void changeEquipPreset(ChangeEquipPresetListener.IEventListener listener, int selectPreset)
        {
            ChangeEquipPresetRequest.send(new ChangeEquipPresetListener(listener), selectPreset);
        }

        /// <summary>
        /// ticket is optional and is passed as null when omitted, together with the Shop enum
        /// value.
        /// </summary>
        public static void useCrystal(UseCrystalListener.IEventListener listener, GameEnum.Shop purpose, Item ticket = null)
        {
            UseCrystalRequest.send(new UseCrystalListener(listener), purpose, ticket);
        }

        /// <summary>
        /// shopEntryTime is forwarded unchanged with the exchange entry.
        /// </summary>
        public static void gemExcangeItem(GemExchangeItemListener.IEventListener listener, GemExchange gemExchange, string shopEntryTime)
        {
            GemExchangeItemRequest.send(new GemExchangeItemListener(listener), gemExchange, shopEntryTime);
        }

        public static void setBirthday(SetBirthdayListener.IEventListener listener, int year, int month)
        {
            SetBirthdayRequest.send(new SetBirthdayListener(listener), year, month);
        }

        /// <summary>
        /// Only the product id is sent; the payload arrives through the wrapped listener.
        /// </summary>
        public static void getDeveloperPayload(GetDeveloperPayloadListener.IEventListener listener, string productId)
        {
            GetDeveloperPayloadRequest.send(new GetDeveloperPayloadListener(listener), productId);
        }

        /// <summary>
        /// Reads the same local ShopItem rows as getShopItemList, unfiltered, but reports them
        /// through IGetProductListListener.
        /// </summary>
        public static void getProductList(IGetProductListListener listener)
        {
            Database.Instance.getList<ShopItem>(delegate (System.Collections.Generic.List<ShopItem> result) {
                listener.onGetProductList(result);
            }, null);
        }

        /// <summary>
        /// Receipt, purchase info and signature are forwarded unchanged with the product id, in
        /// that order.
        /// </summary>
        public static void sendReceipt(SendReceiptListener.IEventListener listener, string productId, string receipt, string purchaseInfo, string signature)
        {
            SendReceiptRequest.send(new SendReceiptListener(listener), productId, receipt, purchaseInfo, signature);
        }

        /// <summary>
        /// selectPreset defaults to -1 and is sent as given; this class does not interpret it.
        /// </summary>
        public static void changeEquipWeapon(ChangeEquipWeaponListener.IEventListener listener, Weapon weapon, int selectPreset = -1)
        {
            ChangeEquipWeaponRequest.send(new ChangeEquipWeaponListener(listener), weapon, selectPreset);
        }

        /// <summary>
        /// Returns every Item row unfiltered, the same data getItemList returns, through a
        /// different listener method.
        /// </summary>
        public static void getMaterialList(GetMaterialListListener.IEventListener listener)
        {
            Database.Instance.getList<Item>(delegate (System.Collections.Generic.List<Item> result) {
                listener.onGetMaterialList(result);
            }, null);
        }

        /// <summary>
        /// Matches serialId against the id column, whereas getItem matches item_id; the two lookups
        /// use different columns of the same Item table.
        /// </summary>
        public static void getMaterial(IGetMaterialListener.IEventListener listener, string serialId)
        {
            Database.Instance.get<Item>(delegate (Item result) {
                listener.onGetMaterial(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("id", serialId, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Local lookup of WayOfTakeMaterial rows by item_id. getWayOfTakeMaterialRequest asks the
        /// server instead, with the same item id.
        /// </summary>
        public static void getWayOfTakeMaterialList(IGetWayOfTakeMaterialListListener.IEventListener listener, string itemId)
        {
            Database.Instance.getList<WayOfTakeMaterial>(delegate (System.Collections.Generic.List<WayOfTakeMaterial> result) {
                listener.onGetWayOfTakeMaterialList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("item_id", itemId, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        public static void getUnlockBikeList(GetUnlockBikeListListener.IEventListener listener)
        {
            Database.Instance.getList<UnlockBike>(delegate (System.Collections.Generic.List<UnlockBike> result) {
                listener.onGetUnlockBikeList(result);
            }, null);
        }

        public static void getUnlockBike(GetUnlockBikeListener.IEventListener listener, string id)
        {
            Database.Instance.get<UnlockBike>(delegate (UnlockBike result) {
                listener.onGetUnlockBike(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("id", id, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        public static void getUnlockWeaponList(GetUnlockWeaponListListener.IEventListener listener)
        {
            Database.Instance.getList<UnlockWeapon>(delegate (System.Collections.Generic.List<UnlockWeapon> result) {
                listener.onGetUnlockWeaponList(result);
            }, null);
        }

        public static void getUnlockWeapon(GetUnlockWeaponListener.IEventListener listener, string id)
        {
            Database.Instance.get<UnlockWeapon>(delegate (UnlockWeapon result) {
                listener.onGetUnlockWeapon(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("id", id, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Server request keyed by item id; it does not read the local store.
        /// </summary>
        public static void getMaterialEquipmentInfoRequest(GetMaterialEquipmentInfoListener.IEventListener listener, string itemId)
        {
            GetMaterialEquipmentInfoRequest.send(new GetMaterialEquipmentInfoListener(listener), itemId);
        }

        /// <summary>
        /// Single Materia lookup on the id column.
        /// </summary>
        public static void getMateria(IGetMateriaListener listener, string serialId)
        {
            Database.Instance.get<Materia>(delegate (Materia result) {
                listener.onGetMateria(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("id", serialId, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Loads every Materia row with no condition array.
        /// </summary>
        public static void getMateriaList(IGetMateriaListListener listener)
        {
            Database.Instance.getList<Materia>(delegate (System.Collections.Generic.List<Materia> result) {
                listener.onGetMateriaList(result);
            }, null);
        }

        /// <summary>
        /// Fetches several materia by id. Every id adds an id-equals condition with Or, including
        /// the first. An empty list sends an empty condition array rather than the null used by the
        /// unfiltered overload, and a null list throws in the foreach.
        /// </summary>
        public static void getMateriaList(IGetMateriaListListener listener, System.Collections.Generic.List<string> materiaIdList)
        {
            System.Collections.Generic.List<UnityLibs.Column> columns = new System.Collections.Generic.List<UnityLibs.Column>();
            foreach (string materiaId in materiaIdList)
            {
                columns.Add(new UnityLibs.Column("id", materiaId, Column.ConditionType.Eq, Column.ConjuctionType.Or));
            }
            Database.Instance.getList<Materia>(delegate (System.Collections.Generic.List<Materia> result) {
                listener.onGetMateriaList(result);
            }, columns.ToArray());
        }

        /// <summary>
        /// is_equipped is compared with the integer 0, while most conditions in this class pass
        /// their values as strings.
        /// </summary>
        public static void getUnEquipMateriaList(IGetUnEquipMateriaListListener listener)
        {
            Database.Instance.getList<Materia>(delegate (System.Collections.Generic.List<Materia> result) {
                listener.onGetUnEquipMateriaList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("is_equipped", 0, Column.ConditionType.Eq, Column.ConjuctionType.And) });
        }

        /// <summary>
        /// Matches the materia_id column, whereas the list-of-ids overload matches id.
        /// </summary>
        public static void getMateriaList(IGetMateriaListListener listener, string materiaId)
        {
            Database.Instance.getList<Materia>(delegate (System.Collections.Generic.List<Materia> result) {
                listener.onGetMateriaList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("materia_id", materiaId, Column.ConditionType.Eq, Column.ConjuctionType.And) });
        }

        /// <summary>
        /// Returns rows that share baseMateria's MateriaId, excluding the base row itself. With
        /// base id X and materia_id M, a row (Y, M) is returned and (X, M) is not. Both conditions
        /// carry And.
        /// </summary>
        public static void getSameMateriaList(IGetMateriaListListener listener, Materia baseMateria)
        {
            Database.Instance.getList<Materia>(delegate (System.Collections.Generic.List<Materia> result) {
                listener.onGetMateriaList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("id", baseMateria.Id, Column.ConditionType.Ne, Column.ConjuctionType.And), new UnityLibs.Column("materia_id", baseMateria.MateriaId, Column.ConditionType.Eq, Column.ConjuctionType.And) });
        }

        /// <summary>
        /// Takes only the listener; the library comes from the server, not the local store.
        /// </summary>
        public static void getMateriaLibrary(GetMateriaLibraryListener.IEventListener listener)
        {
            GetMateriaLibraryRequest.send(new GetMateriaLibraryListener(listener));
        }

        /// <summary>
        /// ticket is optional; the two materia are sent in the order given.
        /// </summary>
        public static void evolveMateria(EvolveMateriaListener.IEventListener listener, Materia materia1, Materia materia2, Item ticket = null)
        {
            EvolveMateriaRequest.send(new EvolveMateriaListener(listener), materia1, materia2, ticket);
        }

        /// <summary>
        /// The whole list of Materia objects is forwarded; nothing local is removed here.
        /// </summary>
        public static void sellMateria(SellMateriaListener.IEventListener listener, System.Collections.Generic.List<Materia> sellMateriaList)
        {
            SellMateriaRequest.send(new SellMateriaListener(listener), sellMateriaList);
        }

        /// <summary>
        /// Sends the caller's list of SellMaterial entries as is.
        /// </summary>
        public static void sellMaterial(SellMaterialListener.IEventListener listener, System.Collections.Generic.List<SellMaterialRequest.SellMaterial> sellMaterials)
        {
            SellMaterialRequest.send(new SellMaterialListener(listener), sellMaterials);
        }

        /// <summary>
        /// Sends the weapon id together with the full list of materia to equip on it.
        /// </summary>
        public static void changeEquipMateria(ChangeEquipMateriaListener.IEventListener listener, string userWeaponId, System.Collections.Generic.List<Materia> list)
        {
            ChangeEquipMateriaRequest.send(new ChangeEquipMateriaListener(listener), userWeaponId, list);
        }

        /// <summary>
        /// The wrapper also receives the target materia, while the request carries only its Id, so
        /// the listener object holds the materia when the reply arrives.
        /// </summary>
        public static void changeProtectedMateria(ChangeProtectedMateriaListener.IEventListener listener, Materia targetMateria)
        {
            ChangeProtectedMateriaRequest.send(new ChangeProtectedMateriaListener(listener, targetMateria), targetMateria.Id);
        }

        /// <summary>
        /// The materia being strengthened and the list used on it are passed as separate arguments,
        /// in that order.
        /// </summary>
        public static void strengthenMateria(StrengthenMateriaListener.IEventListener listener, Materia strengthenMateria, System.Collections.Generic.List<Materia> materias)
        {
            StrengthenMateriaRequest.send(new StrengthenMateriaListener(listener), strengthenMateria, materias);
        }

        /// <summary>
        /// Only the target materia's Id goes to the request.
        /// </summary>
        public static void removeAllEquipMateria(RemoveAllEquipMateriaListener.IEventListener listener, Materia targetMateria)
        {
            RemoveAllEquipMateriaRequest.send(new RemoveAllEquipMateriaListener(listener), targetMateria.Id);
        }

        /// <summary>
        /// Single Weapon lookup on id, with no null check.
        /// </summary>
        public static void getWeapon(GetWeaponListener.IEventListener listener, string id)
        {
            Database.Instance.get<Weapon>(delegate (Weapon result) {
                listener.onGetWeapon(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("id", id, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Loads every owned Weapon row unfiltered.
        /// </summary>
        public static void getWeaponList(GetWeaponListListener.IEventListener listener)
        {
            Database.Instance.getList<Weapon>(delegate (System.Collections.Generic.List<Weapon> result) {
                listener.onGetWeaponList(result);
            }, null);
        }

        /// <summary>
        /// Filters on weapon_id rather than the id used by getWeapon.
        /// </summary>
        public static void getWeaponList(GetWeaponListListener.IEventListener listener, string weaponId)
        {
            Database.Instance.getList<Weapon>(delegate (System.Collections.Generic.List<Weapon> result) {
                listener.onGetWeaponList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("weapon_id", weaponId, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// addLevel defaults to 1, and useMaterial and ticket default to null. Only the weapon's Id
        /// is sent, not the object. strengthenBike has the same shape.
        /// </summary>
        public static void strengthenWeapon(StrengthenWeaponListener.IEventListener listener, Weapon strengthenWeapon, long addLevel = 1L, System.Collections.ArrayList useMaterial = null, Item ticket = null)
        {
            StrengthenWeaponRequest.send(new StrengthenWeaponListener(listener), strengthenWeapon.Id, addLevel, useMaterial, ticket);
        }

        /// <summary>
        /// As with changeProtectedMateria, the wrapper keeps the Weapon object and the request
        /// carries its Id.
        /// </summary>
        public static void changeFavoriteWeapon(ChangeFavoriteWeaponListener.IEventListener listener, Weapon targetWeapon)
        {
            ChangeFavoriteWeaponRequest.send(new ChangeFavoriteWeaponListener(listener, targetWeapon), targetWeapon.Id);
        }

        /// <summary>
        /// Sends the two weapon ids in the order overLimitWeaponId, materialWeaponId, plus the
        /// optional ticket.
        /// </summary>
        public static void overLimitWeapon(OverLimitWeaponListener.IEventListener listener, string overLimitWeaponId, string materialWeaponId, Item ticket = null)
        {
            OverLimitWeaponRequest.send(new OverLimitWeaponListener(listener), overLimitWeaponId, materialWeaponId, ticket);
        }

        /// <summary>
        /// All four objects are forwarded as given; nothing is checked for null here.
        /// </summary>
        public static void makoComposeWeapon(MakoComposeWeaponListener.IEventListener listener, Weapon weapon, Materia materia, Item item, Item supportItem)
        {
            MakoComposeWeaponRequest.send(new MakoComposeWeaponListener(listener), weapon, materia, item, supportItem);
        }

        /// <summary>
        /// Sends the weapon object with the two id strings in the order given.
        /// </summary>
        public static void makoDecomposeWeapon(MakoDecomposeWeaponListener.IEventListener listener, Weapon weapon, string userWeaponMakoId, string userReleaseItemId)
        {
            MakoDecomposeWeaponRequest.send(new MakoDecomposeWeaponListener(listener), weapon, userWeaponMakoId, userReleaseItemId);
        }

        /// <summary>
        /// Loads every Bike row unfiltered.
        /// </summary>
        public static void getBikeList(GetBikeListListener.IEventListener listener)
        {
            Database.Instance.getList<Bike>(delegate (System.Collections.Generic.List<Bike> result) {
                listener.onGetBikeList(result);
            }, null);
        }

        /// <summary>
        /// Filters on bike_id, as the weapon overload filters on weapon_id.
        /// </summary>
        public static void getBikeList(GetBikeListListener.IEventListener listener, string bikeId)
        {
            Database.Instance.getList<Bike>(delegate (System.Collections.Generic.List<Bike> result) {
                listener.onGetBikeList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("bike_id", bikeId, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Same exclusion as getSameMateriaList with the conditions in the other order: bike_id
        /// equal with None first, then id not equal with And.
        /// </summary>
        public static void getSameBikeList(GetBikeListListener.IEventListener listener, Bike baseBike)
        {
            Database.Instance.getList<Bike>(delegate (System.Collections.Generic.List<Bike> result) {
                listener.onGetBikeList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("bike_id", baseBike.BikeId, Column.ConditionType.Eq, Column.ConjuctionType.None), new UnityLibs.Column("id", baseBike.Id, Column.ConditionType.Ne, Column.ConjuctionType.And) });
        }

        /// <summary>
        /// Single Bike lookup on the id column.
        /// </summary>
        public static void getBike(GetBikeListener.IEventListener listener, string id)
        {
            Database.Instance.get<Bike>(delegate (Bike result) {
                listener.onGetBike(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("id", id, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// selectPreset defaults to -1 and is forwarded with the Bike object.
        /// </summary>
        public static void changeEquipBike(ChangeEquipBikeListener.IEventListener listener, Bike equipBike, int selectPreset = -1)
        {
            ChangeEquipBikeRequest.send(new ChangeEquipBikeListener(listener), equipBike, selectPreset);
        }

        /// <summary>
        /// Bike twin of strengthenWeapon: the same defaults, with only the bike's Id sent.
        /// </summary>
        public static void strengthenBike(StrengthenBikeListener.IEventListener listener, Bike strengthenBike, long addLevel = 1L, System.Collections.ArrayList useMaterial = null, Item ticket = null)
        {
            StrengthenBikeRequest.send(new StrengthenBikeListener(listener), strengthenBike.Id, addLevel, useMaterial, ticket);
        }

        /// <summary>
        /// The wrapper keeps the Bike object while the request carries its Id.
        /// </summary>
        public static void changeFavoriteBike(ChangeFavoriteBikeListener.IEventListener listener, Bike targetBike)
        {
            ChangeFavoriteBikeRequest.send(new ChangeFavoriteBikeListener(listener, targetBike), targetBike.Id);
        }

        /// <summary>
        /// Sends the two bike ids in the order given, plus the optional ticket.
        /// </summary>
        public static void overLimitBike(OverLimitBikeListener.IEventListener listener, string overLimitBikeId, string materialBikeId, Item ticket = null)
        {
            OverLimitBikeRequest.send(new OverLimitBikeListener(listener), overLimitBikeId, materialBikeId, ticket);
        }

        /// <summary>
        /// Bike twin of makoComposeWeapon, with all four objects forwarded.
        /// </summary>
        public static void makoComposeBike(MakoComposeBikeListener.IEventListener listener, Bike bike, Materia materia, Item item, Item supportItem)
        {
            MakoComposeBikeRequest.send(new MakoComposeBikeListener(listener), bike, materia, item, supportItem);
        }

        /// <summary>
        /// Bike twin of makoDecomposeWeapon.
        /// </summary>
        public static void makoDecomposeBike(MakoDecomposeBikeListener.IEventListener listener, Bike bike, string userBikeMakoId, string userReleaseItemId)
        {
            MakoDecomposeBikeRequest.send(new MakoDecomposeBikeListener(listener), bike, userBikeMakoId, userReleaseItemId);
        }

        /// <summary>
        /// Loads every Friend row unfiltered.
        /// </summary>
        public static void getFriendList(GetFriendListListener.IEventListener listener)
        {
            Database.Instance.getList<Friend>(delegate (System.Collections.Generic.List<Friend> result) {
                listener.onGetFriendList(result);
            }, null);
        }

        /// <summary>
        /// Loads every FriendRequest row unfiltered.
        /// </summary>
        public static void getFriendRequestList(GetFriendRequestListListener.IEventListener listener)
        {
            Database.Instance.getList<FriendRequest>(delegate (System.Collections.Generic.List<FriendRequest> result) {
                listener.onGetFriendRequestList(result);
            }, null);
        }

        /// <summary>
        /// Only the other user's UserId is sent.
        /// </summary>
        public static void requestFriend(RequestFriendListener.IEventListener listener, gv.OtherUser requestUser)
        {
            RequestFriendRequest.send(new RequestFriendListener(listener), requestUser.UserId);
        }

        /// <summary>
        /// The whole FriendRequest goes both to the wrapper and to the request.
        /// </summary>
        public static void requestCancelFriend(RequestCancelFriendListener.IEventListener listener, FriendRequest cancelRequest)
        {
            RequestCancelFriendRequest.send(new RequestCancelFriendListener(listener, cancelRequest), cancelRequest);
        }

        /// <summary>
        /// Takes a request id string rather than a FriendRequest object.
        /// </summary>
        public static void acceptFriend(AcceptFriendListener.IEventListener listener, string requestId)
        {
            AcceptFriendRequest.send(new AcceptFriendListener(listener), requestId);
        }

        /// <summary>
        /// Same shape as requestCancelFriend: the wrapper and the request both receive the
        /// FriendRequest.
        /// </summary>
        public static void requestRejectFriend(RequestRejectFriendListener.IEventListener listener, FriendRequest rejectRequest)
        {
            RequestRejectFriendRequest.send(new RequestRejectFriendListener(listener, rejectRequest), rejectRequest);
        }

        /// <summary>
        /// Sends rejectFriend.UserId, whereas changeFavoriteFriend sends Friend.Id; the two calls
        /// use different fields of the same type.
        /// </summary>
        public static void rejectFriend(RejectFriendListener.IEventListener listener, Friend rejectFriend)
        {
            RejectFriendRequest.send(new RejectFriendListener(listener, rejectFriend), rejectFriend.UserId);
        }

        /// <summary>
        /// The search type enum and user id are forwarded unchanged.
        /// </summary>
        public static void searchUser(SearchUserListener.IEventListener listener, GameEnum.SearchUserType type, string userId)
        {
            SearchUserRequest.send(new SearchUserListener(listener), type, userId);
        }

        /// <summary>
        /// The wrapper keeps the Friend object and the request carries its Id.
        /// </summary>
        public static void changeFavoriteFriend(ChangeFavoriteFriendListener.IEventListener listener, Friend targetFriend)
        {
            ChangeFavoriteFriendRequest.send(new ChangeFavoriteFriendListener(listener, targetFriend), targetFriend.Id);
        }

        /// <summary>
        /// Loads every Mission row with no condition array.
        /// </summary>
        public static void getMissionList(IGetMissionListListener listener)
        {
            Database.Instance.getList<Mission>(delegate (System.Collections.Generic.List<Mission> result) {
                listener.onGetMissionList(result);
            }, null);
        }

        /// <summary>
        /// Single Mission lookup on the id column.
        /// </summary>
        public static void getMission(IGetMissionListener listener, string missionid)
        {
            Database.Instance.get<Mission>(delegate (Mission result) {
                listener.onGetMission(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("id", missionid, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Returns all Boss rows whose mission_id matches.
        /// </summary>
        public static void getMissionBossList(IGetMissionBossListListener listener, string missionId)
        {
            Database.Instance.getList<Boss>(delegate (System.Collections.Generic.List<Boss> result) {
                listener.onGetMissionBossList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("mission_id", missionId, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Returns all Enemy rows for the mission.
        /// </summary>
        public static void getMissionEnemyList(IGetMissionEnemyListListener listener, string missionId)
        {
            Database.Instance.getList<Enemy>(delegate (System.Collections.Generic.List<Enemy> result) {
                listener.onGetMissionEnemyList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("mission_id", missionId, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Returns all Gimmick rows for the mission.
        /// </summary>
        public static void getMissionGimmickList(IGetMissionGimmickListListener listener, string missionId)
        {
            Database.Instance.getList<Gimmick>(delegate (System.Collections.Generic.List<Gimmick> result) {
                listener.onGetMissionGimmickList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("mission_id", missionId, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Always filters on mission_category with None, and adds chapter_id with And only when
        /// chapterId is non-null. ("2", null) filters by category alone; ("2", "c1") filters by
        /// both.
        /// </summary>
        public static void getMissionCategoryList(IGetMissionListListener listener, string missionCategory, string chapterId = null)
        {
            System.Collections.Generic.List<UnityLibs.Column> columns = new System.Collections.Generic.List<UnityLibs.Column>();
            columns.Add(new UnityLibs.Column("mission_category", missionCategory, Column.ConditionType.Eq, Column.ConjuctionType.None));
            if (chapterId != null)
            {
                columns.Add(new UnityLibs.Column("chapter_id", chapterId, Column.ConditionType.Eq, Column.ConjuctionType.And));
            }
            Database.Instance.getList<Mission>(delegate (System.Collections.Generic.List<Mission> result) {
                listener.onGetMissionList(result);
            }, columns.ToArray());
        }

        /// <summary>
        /// Adds one id condition with Or per entry. A null array is treated like an empty one, and
        /// both send a zero-length condition array rather than null.
        /// </summary>
        public static void getMissionList(IGetMissionListListener listener, string[] missionIds)
        {
            System.Collections.Generic.List<UnityLibs.Column> columns = new System.Collections.Generic.List<UnityLibs.Column>();
            if (missionIds != null)
            {
                foreach (string missionId in missionIds)
                {
                    columns.Add(new UnityLibs.Column("id", missionId, Column.ConditionType.Eq, Column.ConjuctionType.Or));
                }
            }
            Database.Instance.getList<Mission>(delegate (System.Collections.Generic.List<Mission> result) {
                listener.onGetMissionList(result);
            }, columns.ToArray());
        }

        /// <summary>
        /// Matches missions on event_mission_id.
        /// </summary>
        public static void getMissionListByEventMissionId(IGetMissionListListener listener, string eventMissionId)
        {
            Database.Instance.getList<Mission>(delegate (System.Collections.Generic.List<Mission> result) {
                listener.onGetMissionList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("event_mission_id", eventMissionId, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// The category enum is sent as the text of its integer value.
        /// </summary>
        public static void getEventMissionList(IGetEventMissionListListener listener, GameEnum.EventCategory category)
        {
            Database.Instance.getList<EventMission>(delegate (System.Collections.Generic.List<EventMission> result) {
                listener.onGetEventMissionList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("category", ((int) category).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Single EventMission lookup on event_mission_id.
        /// </summary>
        public static void getEventMission(IGetEventMissionListener listener, string eventMissionId)
        {
            Database.Instance.get<EventMission>(delegate (EventMission result) {
                listener.onGetEventMission(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("event_mission_id", eventMissionId, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Compares eventInfo.Id with the event_id column; a null eventInfo throws here.
        /// </summary>
        public static void getEventMissionListFromEventId(IGetEventMissionListListener listener, EventInfo eventInfo)
        {
            Database.Instance.getList<EventMission>(delegate (System.Collections.Generic.List<EventMission> result) {
                listener.onGetEventMissionList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("event_id", eventInfo.Id, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Reward rows for a mission are split by two flags. First-rank rows have is_first 1, bonus
        /// rows have is_bonus 1, and getClearReward takes rows with both flags at 0. A row with
        /// both flags at 1 appears in the first-rank and bonus lists but never in the clear list.
        /// </summary>
        public static void getFirstRankReward(IGetFirstRankRewardListener listener, Mission mission)
        {
            Database.Instance.getList<Reward>(delegate (System.Collections.Generic.List<Reward> result) {
                listener.onGetFirstRankRewardList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("mission_id", mission.Id, Column.ConditionType.Eq, Column.ConjuctionType.None), new UnityLibs.Column("is_first", 1, Column.ConditionType.Eq, Column.ConjuctionType.And) });
        }

        public static void getBonusReward(IGetBonusRewardListener listener, Mission mission)
        {
            Database.Instance.getList<Reward>(delegate (System.Collections.Generic.List<Reward> result) {
                listener.onGetBonusRewardList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("mission_id", mission.Id, Column.ConditionType.Eq, Column.ConjuctionType.None), new UnityLibs.Column("is_bonus", 1, Column.ConditionType.Eq, Column.ConjuctionType.And) });
        }

        /// <summary>
        /// Applies the clear-reward filter, both flags 0, and logs the row count before handing the
        /// list on.
        /// </summary>
        public static void getClearReward(IGetClearRewardListener listener, Mission mission)
        {
            Database.Instance.getList<Reward>(delegate (System.Collections.Generic.List<Reward> result) {
                Logger.info(result.Count.ToString());
                listener.onGetClearRewardList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("mission_id", mission.Id, Column.ConditionType.Eq, Column.ConjuctionType.None), new UnityLibs.Column("is_first", 0, Column.ConditionType.Eq, Column.ConjuctionType.And), new UnityLibs.Column("is_bonus", 0, Column.ConditionType.Eq, Column.ConjuctionType.And) });
        }

        /// <summary>
        /// Same clear-reward filter keyed by a mission id string instead of a Mission object.
        /// </summary>
        public static void getClearReward(IGetClearRewardListener listener, string missionId)
        {
            Database.Instance.getList<Reward>(delegate (System.Collections.Generic.List<Reward> result) {
                listener.onGetClearRewardList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("mission_id", missionId, Column.ConditionType.Eq, Column.ConjuctionType.None), new UnityLibs.Column("is_first", 0, Column.ConditionType.Eq, Column.ConjuctionType.And), new UnityLibs.Column("is_bonus", 0, Column.ConditionType.Eq, Column.ConjuctionType.And) });
        }

        /// <summary>
        /// Normal mission start, sending the Mission object and the chosen supporter.
        /// </summary>
        public static void startMission(StartMissionListener.IEventListener listener, Mission mission, Supporter selectSupporter)
        {
            StartMissionRequest.send(new StartMissionListener(listener), mission, selectSupporter);
        }

        /// <summary>
        /// Event form that sends mission.Id and eventMission.EventMissionId rather than the
        /// objects.
        /// </summary>
        public static void startMission(StartMissionListener.IEventListener listener, Mission mission, EventMission eventMission, Supporter selectSupporter)
        {
            StartMissionRequest.send(new StartMissionListener(listener), mission.Id, eventMission.EventMissionId, selectSupporter);
        }

        /// <summary>
        /// Raid form that identifies the run only by userRaidId.
        /// </summary>
        public static void startMission(StartMissionListener.IEventListener listener, string userRaidId, Supporter selectSupporter)
        {
            StartMissionRequest.send(new StartMissionListener(listener), userRaidId, selectSupporter);
        }

        /// <summary>
        /// A selected running raid takes priority over a selected rescue raid. With neither
        /// selected, the request goes out without a raid id or damage, so BossDamage, which
        /// defaults to 0, is dropped in that case.
        /// </summary>
        public static void continueMission(ContinueMissionListener.IEventListener listener, long BossDamage = 0L)
        {
            if (gv.Instance.SelectedRunningRaidData != null)
            {
                ContinueMissionRequest.send(new ContinueMissionListener(listener), gv.Instance.SelectedRunningRaidData.UserRaidId, BossDamage);
            }
            else if (gv.Instance.SelectedRescueRaidData != null)
            {
                ContinueMissionRequest.send(new ContinueMissionListener(listener), gv.Instance.SelectedRescueRaidData.UserRaidId, BossDamage);
            }
            else
            {
                ContinueMissionRequest.send(new ContinueMissionListener(listener));
            }
        }

        /// <summary>
        /// Normal mission end, passing null where the event overload passes EventMissionId.
        /// </summary>
        public static void endMission(EndMissionListener.IEventListener listener, Mission mission, long[] getItemCount, EndMissionRequest.MissionResultBase result)
        {
            EndMissionRequest.send(new EndMissionListener(listener), mission.Id, getItemCount, result, null);
        }

        /// <summary>
        /// Sends the end request with no mission data.
        /// </summary>
        public static void endMission(EndMissionListener.IEventListener listener)
        {
            EndMissionRequest.send(new EndMissionListener(listener));
        }

        /// <summary>
        /// Event form that adds eventMission.EventMissionId as the last argument.
        /// </summary>
        public static void endMission(EndMissionListener.IEventListener listener, Mission mission, EventMission eventMission, long[] getItemCount, EndMissionRequest.MissionResultBase result)
        {
            EndMissionRequest.send(new EndMissionListener(listener), mission.Id, getItemCount, result, eventMission.EventMissionId);
        }

        /// <summary>
        /// Raid form that sends userRaidId and isKill instead of a mission id.
        /// </summary>
        public static void endMission(EndMissionListener.IEventListener listener, string userRaidId, long[] getItemCount, EndMissionRequest.MissionResultBase result, bool isKill)
        {
            EndMissionRequest.send(new EndMissionListener(listener), userRaidId, getItemCount, result, isKill);
        }

        /// <summary>
        /// Sends the Mission object, while the raid overload below sends only a raid id.
        /// </summary>
        public static void retireMission(RetireMissionListener.IEventListener listener, Mission mission)
        {
            RetireMissionRequest.send(new RetireMissionListener(listener), mission);
        }

        public static void retireMission(RetireMissionListener.IEventListener listener, string userRaidId)
        {
            RetireMissionRequest.send(new RetireMissionListener(listener), userRaidId);
        }

        /// <summary>
        /// Reads server_time fresh from Config rather than using login's cached copy, then sends it
        /// with mission.Id and the four reward lists. A missing row sends an empty string.
        /// </summary>
        public static void addReward(AddRewardListener.IEventListener listener, Mission mission, System.Collections.ArrayList rewards, System.Collections.ArrayList itemBonus, System.Collections.ArrayList rareDrops, System.Collections.ArrayList definiteRareDrops)
        {
            Database.Instance.get<Config>(delegate (Config resurlt) {
                string serverTime = (resurlt != null) ? resurlt.Value : string.Empty;
                AddRewardRequest.send(new AddRewardListener(listener), mission.Id, rewards, itemBonus, rareDrops, definiteRareDrops, serverTime);
            }, new UnityLibs.Column[] { new UnityLibs.Column("key", "server_time", Column.ConditionType.Eq, Column.ConjuctionType.And) });
        }

        /// <summary>
        /// Takes only the listener; the request is sent with no arguments.
        /// </summary>
        public static void getAssistantRequest(GetAssistantListener.IEventListener listener)
        {
            GetAssistantRequest.send(new GetAssistantListener(listener));
        }

        /// <summary>
        /// Chapters are filtered by mission_category as text.
        /// </summary>
        public static void getChapterList(IGetChapterListListener listener, string missionCategory)
        {
            Database.Instance.getList<Chapter>(delegate (System.Collections.Generic.List<Chapter> result) {
                listener.onGetChapterList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("mission_category", missionCategory, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Loads every DailyMissionChapter row unfiltered.
        /// </summary>
        public static void getDailyMissionChapterList(IGetDailyMissionChapterListListener listener)
        {
            Database.Instance.getList<DailyMissionChapter>(delegate (System.Collections.Generic.List<DailyMissionChapter> result) {
                listener.onGetDailyMissionChapterList(result);
            }, null);
        }

        /// <summary>
        /// Single lookup on chapter_id.
        /// </summary>
        public static void getDailyMissionChapter(IGetDailyMissionChapterListener listener, string chapterId)
        {
            Database.Instance.get<DailyMissionChapter>(delegate (DailyMissionChapter result) {
                listener.onGetDailyMissionChapter(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("chapter_id", chapterId, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Returns all ClearCondition rows for the mission.
        /// </summary>
        public static void getClearConditionList(IGetClearConditionListener listener, string missionId)
        {
            Database.Instance.getList<ClearCondition>(delegate (System.Collections.Generic.List<ClearCondition> result) {
                listener.onGetClearConditionList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("mission_id", missionId, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Same fresh server_time lookup as addReward, keyed by userRaidId instead of a mission id.
        /// </summary>
        public static void addRaidRouletteReward(AddRaidRouletteRewardListener.IEventListener listener, string userRaidId, System.Collections.ArrayList rewards, System.Collections.ArrayList itemBonus, System.Collections.ArrayList rareDrops, System.Collections.ArrayList definiteRareDrops)
        {
            Database.Instance.get<Config>(delegate (Config resurlt) {
                string serverTime = (resurlt != null) ? resurlt.Value : string.Empty;
                AddRaidRouletteRewardRequest.send(new AddRaidRouletteRewardListener(listener), userRaidId, rewards, itemBonus, rareDrops, definiteRareDrops, serverTime);
            }, new UnityLibs.Column[] { new UnityLibs.Column("key", "server_time", Column.ConditionType.Eq, Column.ConjuctionType.And) });
        }

        /// <summary>
        /// An explicit rescueUserId wins. When it is omitted and a rescue raid is selected, that
        /// raid's UserId is used; otherwise null is sent.
        /// </summary>
        public static void addRaidReward(AddRaidRewardListener.IEventListener listener, string userRaidId, string rescueUserId = null)
        {
            if (rescueUserId == null && gv.Instance.SelectedRescueRaidData != null)
            {
                rescueUserId = gv.Instance.SelectedRescueRaidData.UserId;
            }
            AddRaidRewardRequest.send(new AddRaidRewardListener(listener), userRaidId, rescueUserId);
        }

        /// <summary>
        /// Only the raid id is sent.
        /// </summary>
        public static void sendRescueRequest(SendRescueListener.IEventListener listener, string userRaidId)
        {
            SendRescueRequest.send(new SendRescueListener(listener), userRaidId);
        }

        /// <summary>
        /// Gift ids are collected in list order, and the wrapper keeps the original Gift objects.
        /// An empty list sends an empty id list, while a null list throws in the foreach.
        /// </summary>
        public static void receiveGift(ReceiveGiftListener.IEventListener listener, System.Collections.Generic.List<Gift> gifts)
        {
            System.Collections.Generic.List<string> giftIds = new System.Collections.Generic.List<string>();
            foreach (Gift gift in gifts)
            {
                giftIds.Add(gift.Id);
            }
            ReceiveGiftRequest.send(new ReceiveGiftListener(listener, gifts), giftIds);
        }

        /// <summary>
        /// Only rows with received equal to 0 are returned.
        /// </summary>
        public static void getGiftList(GetGiftListListener.IEventListener listener)
        {
            Database.Instance.getList<Gift>(delegate (System.Collections.Generic.List<Gift> result) {
                listener.onGetGiftList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("received", 0, Column.ConditionType.Eq, Column.ConjuctionType.And) });
        }

        /// <summary>
        /// Reads the ReceivedGift type, filtered on received equal to 1; its only condition carries
        /// Or.
        /// </summary>
        public static void getReceivedGiftList(GetReceivedGiftListListener.IEventListener listener)
        {
            Database.Instance.getList<ReceivedGift>(delegate (System.Collections.Generic.List<ReceivedGift> result) {
                listener.onGetReceivedGiftList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("received", 1, Column.ConditionType.Eq, Column.ConjuctionType.Or) });
        }

        /// <summary>
        /// Loads every Item row unfiltered, the same query as getMaterialList.
        /// </summary>
        public static void getItemList(GetItemListListener.IEventListener listener)
        {
            Database.Instance.getList<Item>(delegate (System.Collections.Generic.List<Item> result) {
                listener.onGetItemList(result);
            }, null);
        }

        /// <summary>
        /// Single Item lookup on item_id.
        /// </summary>
        public static void getItem(GetItemListener.IEventListener listener, string itemId)
        {
            Database.Instance.get<Item>(delegate (Item result) {
                listener.onGetItem(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("item_id", itemId, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Filters items on use_type equal to "6", with the number turned into text by ToString.
        /// </summary>
        public static void getConsumptionItemList(GetConsumptionItemListListener.IEventListener listener)
        {
            Database.Instance.getList<Item>(delegate (System.Collections.Generic.List<Item> result) {
                listener.onGetConsumptionItemList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("use_type", 6.ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Adds a material_type condition, the enum's integer as text joined with And, to the
        /// use_type "6" filter.
        /// </summary>
        public static void getConsumptionItemList(GetConsumptionItemListListener.IEventListener listener, GameEnum.MaterialType materialType)
        {
            Database.Instance.getList<Item>(delegate (System.Collections.Generic.List<Item> result) {
                listener.onGetConsumptionItemList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("use_type", 6.ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None), new UnityLibs.Column("material_type", ((int) materialType).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.And) });
        }

        /// <summary>
        /// Filters on material_type alone, without the use_type condition of the list overloads,
        /// and takes one row.
        /// </summary>
        public static void getConsumptionItem(GetConsumptionItemListener.IEventListener listener, GameEnum.MaterialType materialType)
        {
            Database.Instance.get<Item>(delegate (Item result) {
                listener.onGetConsumptionItem(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("material_type", ((int) materialType).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Same filter shape as getConsumptionItemList, with use_type "7".
        /// </summary>
        public static void getMakoStoneList(GetMakoStoneListListener.IEventListener listener)
        {
            Database.Instance.getList<Item>(delegate (System.Collections.Generic.List<Item> result) {
                listener.onGetMakoStoneList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("use_type", 7.ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Same filter shape, with use_type "8".
        /// </summary>
        public static void getMakoStoneCrumbList(GetMakoStoneCrumbListListener.IEventListener listener)
        {
            Database.Instance.getList<Item>(delegate (System.Collections.Generic.List<Item> result) {
                listener.onGetMakoStoneCrumbList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("use_type", 8.ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Filters on material_type "15" instead of use_type.
        /// </summary>
        public static void getMakoBoosterList(GetMakoBoosterListListener.IEventListener listener)
        {
            Database.Instance.getList<Item>(delegate (System.Collections.Generic.List<Item> result) {
                listener.onGetMakoBoosterList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("material_type", 15.ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// The weapon library comes from the server, not the local store.
        /// </summary>
        public static void getWeaponLibrary(GetWeaponLibraryListener.IEventListener listener)
        {
            GetWeaponLibraryRequest.send(new GetWeaponLibraryListener(listener));
        }

        /// <summary>
        /// Forwards every ranking parameter unchanged, including startRank and the DateTime.
        /// </summary>
        public static void getRanking(GetRankingListener.IEventListener listener, string eventId, GameEnum.RankingType rankingType, GameEnum.RankingRangeType rankingRangeType, int startRank, DateTime date)
        {
            GetRankingRequest.send(new GetRankingListener(listener), eventId, rankingType, rankingRangeType, startRank, date);
        }

        /// <summary>
        /// Loads every ShopItem row unfiltered.
        /// </summary>
        public static void getShopItemList(GetShopItemListListener.IEventListener listener)
        {
            Database.Instance.getList<ShopItem>(delegate (System.Collections.Generic.List<ShopItem> result) {
                listener.onGetShopItemList(result);
            }, null);
        }

        /// <summary>
        /// Limits shop rows to item_type "0".
        /// </summary>
        public static void getShopGemList(GetShopItemListListener.IEventListener listener)
        {
            Database.Instance.getList<ShopItem>(delegate (System.Collections.Generic.List<ShopItem> result) {
                listener.onGetShopItemList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("item_type", 0.ToString(), Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// The lookup uses product_key only. receipt, purchaseInfo and signature are not part of
        /// the query; the callback captures them and hands them to the listener with the result.
        /// </summary>
        public static void getShopItem(GetShopItemListener.IEventListener listener, string productId, string receipt, string purchaseInfo, string signature)
        {
            Database.Instance.get<ShopItem>(delegate (ShopItem result) {
                listener.onGetShopItem(result, receipt, purchaseInfo, signature);
            }, new UnityLibs.Column[] { new UnityLibs.Column("product_key", productId, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Loads every GemExchange row unfiltered.
        /// </summary>
        public static void getGemExchangeList(GetGemExchangeListListener.IEventListener listener)
        {
            Database.Instance.getList<GemExchange>(delegate (System.Collections.Generic.List<GemExchange> result) {
                listener.onGetGemExchangeList(result);
            }, null);
        }

        /// <summary>
        /// Every parameter after the listener is optional: id "", category and type None, and
        /// addition null. Both enums are sent as their int values.
        /// </summary>
        public static void preComposition(PreCompositionListener.IEventListener listener, string id = "", GameEnum.CustomCategory category = GameEnum.CustomCategory.None, GameEnum.CustomExecuteType type = GameEnum.CustomExecuteType.None, System.Collections.Generic.Dictionary<string, object> addition = null)
        {
            PreCompositionRequest.send(new PreCompositionListener(listener), id, (int) category, (int) type, addition);
        }

        /// <summary>
        /// Loads every Nationality row unfiltered.
        /// </summary>
        public static void getNationalityList(GetNationalityListListener.IEventListener listener)
        {
            Database.Instance.getList<Nationality>(delegate (System.Collections.Generic.List<Nationality> result) {
                listener.onGetNationalityList(result);
            }, null);
        }

        /// <summary>
        /// Loads every Supporter row unfiltered.
        /// </summary>
        public static void getSupporterList(GetSupporterListListener.IEventListener listener)
        {
            Database.Instance.getList<Supporter>(delegate (System.Collections.Generic.List<Supporter> result) {
                listener.onGetSupporterList(result);
            }, null);
        }

        /// <summary>
        /// A single supporter_id condition, joined with And.
        /// </summary>
        public static void getSupporterSkillList(GetSupporterSkillListListener.IEventListener listener, string supporterId)
        {
            Database.Instance.getList<SupporterSkill>(delegate (System.Collections.Generic.List<SupporterSkill> result) {
                listener.onGetSupporterSkillList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("supporter_id", supporterId, Column.ConditionType.Eq, Column.ConjuctionType.And) });
        }

        public static void getSupporterLearnSkillList(GetSupporterSkillListListener.IEventListener listener, string supporterId)
        {
            Database.Instance.getList<SupporterSkill>(delegate (System.Collections.Generic.List<SupporterSkill> result) {
                listener.onGetSupporterSkillList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("supporter_id", supporterId, Column.ConditionType.Eq, Column.ConjuctionType.And) });
        }

        public static void getSupporterOpenSkillList(GetSupporterOpenSkillListListener.IEventListener listener, string supporterId, long friendryLevel)
        {
            Database.Instance.getList<SupporterSkill>(delegate (System.Collections.Generic.List<SupporterSkill> result) {
                listener.onGetSupporterOpenSkillList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("supporter_id", supporterId, Column.ConditionType.Eq, Column.ConjuctionType.And) });
        }

        /// <summary>
        /// All three conditions carry And: supporter_id, friendly_level as the level's text, and
        /// talk_state as the enum's integer text. With supporterId "s1", level 3 and a state whose
        /// value is 2, rows ("s1", "3", "2") match.
        /// </summary>
        public static void getSupporterTalkList(GetSupporterTalkListListener.IEventListener listener, string supporterId, long friendryLevel, GameEnum.SupporterTalkState talkState)
        {
            Database.Instance.getList<SupporterTalk>(delegate (System.Collections.Generic.List<SupporterTalk> result) {
                listener.onGetSupporterTalkList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("supporter_id", supporterId, Column.ConditionType.Eq, Column.ConjuctionType.And), new UnityLibs.Column("friendly_level", friendryLevel.ToString(), Column.ConditionType.Eq, Column.ConjuctionType.And), new UnityLibs.Column("talk_state", ((int) talkState).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.And) });
        }

        /// <summary>
        /// Forwards the Supporter object itself.
        /// </summary>
        public static void talkSupporter(TalkSupporterListener.IEventListener listener, Supporter supporter)
        {
            TalkSupporterRequest.send(new TalkSupporterListener(listener), supporter);
        }

        /// <summary>
        /// Matches supporter_id, not id, and returns a single row.
        /// </summary>
        public static void getSupporter(GetSupporterListener.IEventListener listener, string supporterId)
        {
            Database.Instance.get<Supporter>(delegate (Supporter result) {
                listener.onGetSupporter(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("supporter_id", supporterId, Column.ConditionType.Eq, Column.ConjuctionType.And) });
        }

        /// <summary>
        /// Sends only supporter.Id and the optional ticket.
        /// </summary>
        public static void recoverySupporter(RecoverySupporterListener.IEventListener listener, Supporter supporter, Item ticket = null)
        {
            RecoverySupporterRequest.send(new RecoverySupporterListener(listener), supporter.Id, ticket);
        }

        /// <summary>
        /// Loads every Achievement row unfiltered.
        /// </summary>
        public static void getAchievementList(GetAchievementListListener.IEventListener listener)
        {
            Database.Instance.getList<Achievement>(delegate (System.Collections.Generic.List<Achievement> result) {
                listener.onGetAchievementList(result);
            }, null);
        }

        /// <summary>
        /// Forwards the Achievement object to the request.
        /// </summary>
        public static void receiveAchievement(ReceiveAchievementListener.IEventListener listener, Achievement achievement)
        {
            ReceiveAchievementRequest.send(new ReceiveAchievementListener(listener), achievement);
        }

        /// <summary>
        /// Takes only the listener; no achievement list is sent.
        /// </summary>
        public static void receiveAchievementAll(ReceiveAchievementAllListener.IEventListener listener)
        {
            ReceiveAchievementAllRequest.send(new ReceiveAchievementAllListener(listener));
        }

        /// <summary>
        /// The request carries only shopItem.Id. The wrapper is given the ShopItem and the three
        /// purchase strings, which default to empty and are not part of the request.
        /// </summary>
        public static void startBridgeTransaction(StartBridgeTransactionListener.IEventListener listener, ShopItem shopItem, string receipt = "", string purchaseInfo = "", string signature = "")
        {
            StartBridgeTransactionRequest.send(new StartBridgeTransactionListener(listener, shopItem, receipt, purchaseInfo, signature), shopItem.Id);
        }

        /// <summary>
        /// Forwards the transaction id, shop id and the three purchase strings in the order given.
        /// </summary>
        public static void finishBridgeTransaction(FinishBridgeTransactionListener.IEventListener listener, string bridgeTransId, string shopId, string receipt = "", string purchaseInfo = "", string signature = "")
        {
            FinishBridgeTransactionRequest.send(new FinishBridgeTransactionListener(listener), bridgeTransId, shopId, receipt, purchaseInfo, signature);
        }

        /// <summary>
        /// The entered code is forwarded as typed.
        /// </summary>
        public static void inputSerialCode(InputSerialCodeListener.IEventListener listener, string inputCode)
        {
            InputSerialCodeRequest.send(new InputSerialCodeListener(listener), inputCode);
        }

        /// <summary>
        /// The entered code is forwarded as typed.
        /// </summary>
        public static void inputInviteCode(InputInviteCodeListener.IEventListener listener, string inputCode)
        {
            InputInviteCodeRequest.send(new InputInviteCodeListener(listener), inputCode);
        }

        /// <summary>
        /// Takes only the listener and sends the request with no arguments.
        /// </summary>
        public static void getInheritUniqueId(GetInheritUniqueIdListener.IEventListener listener)
        {
            GetInheritUniqueIdRequest.send(new GetInheritUniqueIdListener(listener));
        }

        /// <summary>
        /// Takes only the listener and sends the request with no arguments.
        /// </summary>
        public static void sendRedis(SendRedisListener.IEventListener listener)
        {
            SendRedisRequest.send(new SendRedisListener(listener));
        }

        /// <summary>
        /// Applies the same inclusive start-to-end window as getEventInfoList, so a roulette ending
        /// at 12:00 is still listed at exactly 12:00.
        /// </summary>
        public static void getRouletteInfoList(IGetRouletteInfoListListener listener)
        {
            Database.Instance.getList<RouletteInfo>(delegate (System.Collections.Generic.List<RouletteInfo> result) {
                listener.onGetRouletteInfoList(result.FindAll(x => DateTime.Compare(x.StartDate, gv.Instance.Now.DateTimeNow) <= 0 && DateTime.Compare(gv.Instance.Now.DateTimeNow, x.EndDate) <= 0));
            }, null);
        }

        /// <summary>
        /// Single RouletteInfo lookup on id; its only condition carries And.
        /// </summary>
        public static void getRouletteInfo(IGetRouletteInfoListener listener, string id)
        {
            Database.Instance.get<RouletteInfo>(delegate (RouletteInfo result) {
                listener.onGetRouletteInfo(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("id", id, Column.ConditionType.Eq, Column.ConjuctionType.And) });
        }

        /// <summary>
        /// Sends the roulette id with the ticket item.
        /// </summary>
        public static void roulette(RouletteListener.IEventListener listener, string rouletteId, Item ticket)
        {
            RouletteRequest.send(new RouletteListener(listener), rouletteId, ticket);
        }

        /// <summary>
        /// Returns items whose material_type is "17".
        /// </summary>
        public static void getRouletteTicketList(IGetRouletteTicketListListener listener)
        {
            Database.Instance.getList<Item>(delegate (System.Collections.Generic.List<Item> result) {
                listener.onGetRouletteTicketList(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("material_type", 17.ToString(), Column.ConditionType.Eq, Column.ConjuctionType.And) });
        }

        /// <summary>
        /// Narrows the material_type "17" filter by roulette_type, the enum's integer as text,
        /// joined with And, and takes one row.
        /// </summary>
        public static void getRouletteTicket(IGetRouletteTicketListener listener, GameEnum.RouletteType rouletteType)
        {
            Database.Instance.get<Item>(delegate (Item result) {
                listener.onGetRouletteTicket(result);
            }, new UnityLibs.Column[] { new UnityLibs.Column("material_type", 17.ToString(), Column.ConditionType.Eq, Column.ConjuctionType.And), new UnityLibs.Column("roulette_type", ((int) rouletteType).ToString(), Column.ConditionType.Eq, Column.ConjuctionType.And) });
        }

        /// <summary>
        /// Server counterpart of getWayOfTakeMaterialList, using the same item id.
        /// </summary>
        public static void getWayOfTakeMaterialRequest(GetWayOfTakeMaterialListener.IEventListener listener, string itemId)
        {
            GetWayOfTakeMaterialRequest.send(new GetWayOfTakeMaterialListener(listener), itemId);
        }

        /// <summary>
        /// Non-raid form that passes null for both the raid id and the rescue user id.
        /// </summary>
        public static void getMissionDetailRequest(GetMissionDetailListener.IEventListener listener, string missionId)
        {
            GetMissionDetailRequest.send(new GetMissionDetailListener(listener), missionId, null, null);
        }

        /// <summary>
        /// Raid form that takes MissionId and UserRaidId from raidData and forwards rescueUserId as
        /// given.
        /// </summary>
        public static void getMissionDetailRequest(GetMissionDetailListener.IEventListener listener, RaidBase raidData, string rescueUserId)
        {
            GetMissionDetailRequest.send(new GetMissionDetailListener(listener), raidData.MissionId, raidData.UserRaidId, rescueUserId);
        }

        /// <summary>
        /// Loads every RunningRaid row unfiltered.
        /// </summary>
        public static void getRunningRaidList(IGetRunningRaidListListener listener)
        {
            Database.Instance.getList<RunningRaid>(delegate (System.Collections.Generic.List<RunningRaid> result) {
                listener.onGetRunningRaidList(result);
            }, null);
        }

        /// <summary>
        /// Loads every RescueRaid row unfiltered.
        /// </summary>
        public static void getRescueRaidList(IGetRescueRaidListListener listener)
        {
            Database.Instance.getList<RescueRaid>(delegate (System.Collections.Generic.List<RescueRaid> result) {
                listener.onGetRescueRaidList(result);
            }, null);
        }

        /// <summary>
        /// Loads every EndRaid row unfiltered.
        /// </summary>
        public static void getEndRaidList(IGetEndRaidListListener listener)
        {
            Database.Instance.getList<EndRaid>(delegate (System.Collections.Generic.List<EndRaid> result) {
                listener.onGetEndRaidList(result);
            }, null);
        }

        /// <summary>
        /// Deletes rows matching user_raid_id from the running raid table, using a fresh
        /// RunningRaid instance only for its TableName. No callback is taken, so the caller is not
        /// told when the delete finishes.
        /// </summary>
        public static void deleteRunningRaid(string userRaidId)
        {
            Database.Instance.delete(new RunningRaid().TableName, new UnityLibs.Column[] { new UnityLibs.Column("user_raid_id", userRaidId, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Same delete as deleteRunningRaid, applied to the rescue raid table.
        /// </summary>
        public static void deleteRescueRaid(string userRaidId)
        {
            Database.Instance.delete(new RescueRaid().TableName, new UnityLibs.Column[] { new UnityLibs.Column("user_raid_id", userRaidId, Column.ConditionType.Eq, Column.ConjuctionType.None) });
        }

        /// <summary>
        /// Sends a tutorial log entry as LogType.Tutorial with the enum's integer value. There is
        /// no listener, so no reply is reported.
        /// </summary>
        public static void logging(GameEnum.TutorialLogValue tutorialLogValue)
        {
            LoggingRequest.send(GameEnum.LogType.Tutorial, (int) tutorialLogValue);
        }
    }
}

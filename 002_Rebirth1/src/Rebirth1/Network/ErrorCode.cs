using System;
using UnityEngine;


namespace Rebirth1.Network
{
	/// <summary>
	/// Error codes shared by every listener's error callback. Each value must stay the same as the
	/// number the server sends. Renumbering or reusing a value would make a screen react to the
	/// wrong failure.
	/// </summary>
	public class ErrorCode
	{
		/// <summary>
		/// Zero means no error. Every other value here is a failure.
		/// </summary>
		public const int Error_None 											= 0;	// None.
		/// <summary>
		/// Codes 1 to 9 are general failures that any request can return.
		/// </summary>
		public const int Error_Assertion_Failed 								= 1;	// Assertion Failed.
		public const int Error_File_Not_Found 									= 2;	// File Not Found.
		public const int Error_Invalid_Argument 								= 3;	// Invalid argument.
		public const int Error_Invalid_Params 									= 4;	// Invalid params.
		public const int Error_Unknown 											= 5;	// Unknown.
		public const int Error_Session_Time_Out 								= 6;	// Session time out.
		public const int Error_Parse 											= 7;	// Parse error.
		/// <summary>
		/// Retry is a code of its own, so a caller can tell it apart from final failures.
		/// </summary>
		public const int Error_Retry 											= 8;	// Retry.
		public const int Error_Session_Start_Failed								= 9;	// Session start failed.
		public const int Error_User_Create_Failed								= 10;	// User create failed.
		public const int Error_Ng_Word_Failed									= 11;	// Ng word failed.
		/// <summary>
		/// This is the code a failed purchase bridge transaction would report.
		/// </summary>
		public const int Error_BRIDGE_Connection_Failed							= 12;	// BRIDGE connection failed.
		/// <summary>
		/// Codes 13 to 22 cover friend requests. Several of them mean the request is already in the
		/// state asked for.
		/// </summary>
		public const int Error_Friend_Request_Not_Exist							= 13;	// Friend request not exist.
		public const int Error_Friend_Request_Already_Canceled					= 14;	// Friend request already canceled.
		public const int Error_Friend_Request_Already_Registed					= 15;	// Friend request already registed.
		public const int Error_Friend_Request_Regist_Failed						= 16;	// Friend request regist failed.
		public const int Error_Friend_Request_Status_Change_Failed				= 17;	// Friend request status change failed.
		public const int Error_Friend_Request_Already_Received					= 18;	// Friend request already received.
		public const int Error_Friend_Request_Already_Send						= 19;	// Friend request already send.
		public const int Error_Friend_Request_Failed							= 20;	// Friend requeset failed.
		public const int Error_Friend_Already_Rejected							= 21;	// Friend already rejected.
		public const int Error_Friend_Update_Failed								= 22;	// Friend update failed.
		public const int Error_Add_Weapon_Failed								= 23;	// Add weapon failed.
	    public const int Error_Add_Bike_Failed									= 24;	// Add bike failed.
		public const int Error_Add_Costume_Failed								= 25;	// Add costume failed.
		/// <summary>
		/// Despite the name pattern, this code means the user already exists, not that creation
		/// failed.
		/// </summary>
		public const int Error_User_Created										= 26;	// User already create.
		public const int Error_Device_Update_Failed								= 27;	// Update failed.
		public const int Error_Not_Type_Gift									= 28;	// Not type gift.
		public const int Error_Gift_Receive_Already_Expired						= 29;	// Gift receive already expired.
		public const int Error_Gift_Update_Failed								= 30;	// Gift update failed.
		public const int Error_Add_Materia_Revolver_Failed						= 31;	// Add materia revolver failed.
		public const int Error_Add_Materia_Failed								= 32;	// Add materia failed.
		public const int Error_Add_Money_Failed									= 33;	// Add money failed.
		public const int Error_Add_Custom_Parts_Failed							= 34;	// Add custom parts failed.
		public const int Error_Add_Item_Failed									= 35;	// Add item failed.
		public const int Error_Add_Weapon_Material_Failed						= 36;	// Add weapon material failed.
		public const int Error_Gift_Not_Exist									= 37;	// Gift not exist.
		public const int Error_Money_Not_Exist									= 38;	// Money not exist.
		public const int Error_Crystal_Not_Enough								= 39;	// Crystal not enough.
		public const int Error_Gil_Not_Enough									= 40;	// Gil not enough.
		public const int Error_Shop_Not_Exist									= 41;	// Shop not exist.
		public const int Error_Stamina_Not_Exist								= 42;	// Stamina not exist.
		public const int Error_Stamina_Update_Failed							= 43;	// Stamina update failed.
		public const int Error_User_Update_Failed								= 44;	// User update failed.
		public const int Error_Bike_Not_Exist									= 45;	// Bike not exist.
		public const int Error_Bike_Equip_Failed								= 46;	// Bike equip failed.
		public const int Error_Stamina_Not_Enough								= 47;	// Stamina not enough.
		public const int Error_Weapon_Not_Exist									= 48;	// Weapon not exist.
		public const int Error_Weapon_Equip_Failed								= 49;	// Weapon equip failed.
		public const int Error_Weapon_Already_Equipped							= 50;	// Weapon already equipped.
		public const int Error_Custom_Parts_Not_Exist							= 51;	// Custom parts not exist.
		public const int Error_Custom_Parts_Already_Equipped					= 52;	// Custom parts already equipped.
		public const int Error_Custom_Parts_Equip_Failed						= 53;	// Custom parts equip failed.
		public const int Error_Equip_Materia_Is_Other_Revolver_In				= 54;	// Equip materia is other revolver in.
		public const int Error_Equip_Materia_Duplicate							= 55;	// Equip materia duplicate.
		public const int Error_Equip_Materia_Not_Exist							= 56;	// Equip materia not exist.
		public const int Error_Equip_Materia_Revolver_Not_Exist					= 57;	// Equip materia revolver not exist.
		public const int Error_Equip_Materia_Revolver_Slot_Not_Exist			= 58;	// Equip materia revolver slot not exist.
		public const int Error_Equip_Materia_Update_Failed						= 59;	// Equip materia update failed.
		public const int Error_Materia_Not_Exist								= 60;	// Materia not exist.
		public const int Error_Materia_Sell_Failed								= 61;	// Materia sell failed.
		/// <summary>
		/// The server rejects a deck whose total cost is above its limit, for example 101 against a
		/// limit of 100.
		/// </summary>
		public const int Error_Deck_Cost_Over									= 62;	// Deck cost over.(ex. Deck COST: 101/100)
		public const int Error_User_Data_Not_Found								= 63;	// User data not found.  
		public const int Error_Equip_Materia_Invalid_Set						= 64;	// Equip materia invalid set.(set a slot)
		/// <summary>
		/// This is returned, for example, when revolver_no is 0.
		/// </summary>
		public const int Error_Equip_Materia_Invalid_Revolver_Set				= 65;	// Equip materia invalid revolver param.(revolver_no is 0)
		public const int Error_Equip_Materia_Invalid_Count						= 66;	// Equip materia invalid count.(set a slot)
		public const int Error_Memcache_Start_Failed							= 67;	// Memcache start failed.
		public const int Error_Add_Gil_Failed									= 68;	// Add Gil failed.
		public const int Error_Add_Crystal_Failed								= 69;	// Add Crystal failed.
		public const int Error_Add_Crystal_Log_Failed							= 70;	// Add Crystal log failed.
		public const int Error_Mission_Not_Exist								= 71;	// Mission id is invalid.
		/// <summary>
		/// This is returned when the weapon stock is below the consume_weapon_num_max the request
		/// asks for.
		/// </summary>
		public const int Error_End_Mission_Parameter_Invalid					= 72;	// Invalid param on endMission api(weapon stock << consume_weapon_num_max).
		public const int Error_Mission_Progress_Get_Failed						= 73;	// User mission progress get failed.
		public const int Error_Mission_Progress_Update_Failed					= 74;	// User mission progress update failed.
		public const int Error_Item_Group_Not_Exist								= 75;	// Item group not exist.
		public const int Error_Reward_Item_Type_Invalid							= 76;	// Reward item type invalid.
		public const int Error_Create_Developer_Payload_Failed					= 77;	// Failed to create developer payload.
		public const int Error_Strengthen_Use_Item_Count_Invalid				= 78;	// Strengthen Use Item Count invalid.
		public const int Error_Strengthen_Use_Item_Not_Found					= 79;	// Strengthen Use Item Not Found.
		public const int Error_Materia_Already_Equipped							= 80;	// Materia already equipped.
		public const int Error_Strengthen_Item_Delete_Failed					= 81;	// Strengthen item delete failed.
		public const int Error_Materia_Update_Failed							= 82;	// Materia update failed.
		public const int Error_Item_Not_Exists									= 83;	// Item not exists.
		public const int Error_Config_Not_Exists								= 84;	// Config not exists.
		public const int Error_Skill_Level_Not_Exists							= 85;	// Skill level not exists.
		public const int Error_Materia_Level_Not_Exists							= 86;	// Materia level not exists.
		public const int Error_Select_Duplicate									= 87;	// Select duplicate.
		public const int Error_Device_Info_Not_Exists							= 88;	// Device information not exists.		
		public const int Error_Item_Not_Strengthen								= 89;	// Item not strengthen.		
		public const int Error_Weapon_Material_Not_Exists						= 90;	// Weapon material not exists.
		public const int Error_Mission_Reward_Failed							= 91;	// Mission reward failed.
		public const int Error_Weapon_Strengthen_Cost_Not_Exist					= 92;	// Weapon strengthen cost not exist.
		public const int Error_Weapon_Strengthen_Use_Material_Info_Not_Exist	= 93;	// Weapon strengthen use material info not exist.
		public const int Error_Weapon_Strengthen_Material_Update_Failed			= 94;	// Weapon strengthen material update failed.
		public const int Error_Weapon_Update_Failed								= 95;	// Weapon update failed.
		public const int Error_Login_Bonus_Update_Failed						= 96;	// Login bonus update failed.
		public const int Error_Gift_Add_Failed									= 97;	// Gift add failed.
		/// <summary>
		/// Codes 98 to 100 belong to purchases. Already granted means the purchase was handled
		/// before.
		/// </summary>
		public const int Error_Invalid_Receipt									= 98;	// Invalid receipt.
		public const int Error_Already_Granted									= 99;	// Already granted.
		public const int Error_Purchase_Failed									= 100;	// Purchase failed.
		public const int Error_Invalid_Reward_Item								= 101;	// Invalid reward item.
		/// <summary>
		/// These two codes are the likely failures for a user icon change.
		/// </summary>
		public const int Error_Add_User_Icon_Failed								= 102;	// Add user icon failed.
		public const int Error_User_Icon_Not_Exist								= 103;	// User icon not exist.
		public const int Error_Materia_Protected								= 104;	// Materia protected.
		public const int Error_Materia_Evolve_Failed							= 105;	// Materia evolve failed.
		public const int Error_Materia_Evolve_Material_Update_Failed			= 106;	// Materia evolve material update failed.
		public const int Error_Materia_Evolve_Material_Info_Not_Exists			= 107;	// Materia evolve material info not exists.
		public const int Error_Materia_Evolve_Material_Not_Enough				= 108;	// Materia evolve material not enough.
		public const int Error_Gacha_Info_Not_Exists							= 109;	// Gacha information not exists.
		public const int Error_Friend_Point_Not_Enough							= 110;	// Friend Point not enough.
		public const int Error_Friend_Point_Update_Failed						= 111;	// Friend Point update failed.
		public const int Error_Gacha_Not_Type									= 112;	// Gacha Type not exists.
		/// <summary>
		/// Codes 113 to 120 cover invite codes, along with 221 and 240 further down.
		/// </summary>
		public const int Error_Invite_Event_Not_Found							= 113;	// Invite EVENT not found.
		public const int Error_Invite_Restricted_Player							= 114;	// Invite count restricted player.
		public const int Error_Invite_Restricted_Log_Update_Failed				= 115;	// Invite count restricted log update failed.
		public const int Error_Invite_Code_Not_Available						= 116;	// Invite code not available.
		public const int Error_Invite_Reward_Already_Acquired					= 117;	// Invite reward already acquired.
		public const int Error_Invite_Limit_Count_Exceeded						= 118;	// Invite limit count exceeded.
		public const int Error_Invite_Log_Update_Failed							= 119;	// Invite log update failed.
		public const int Error_Invite_Reward_Receive_Failed						= 120;	// Invite reward receive failed.
		public const int Error_Event_Not_Start									= 121;	// Event not start.
		public const int Error_Event_Ranking_Not_Found							= 122;	// Event ranking not found.
		public const int Error_Locked_Player_Id									= 123;	// Locked player id.
		/// <summary>
		/// Maintenance is a code of its own, so a caller can handle it apart from request faults.
		/// </summary>
		public const int Error_Maintenance										= 124;	// Maintenance.
		public const int Error_Not_Found_User_Status_Score						= 125;	// Not found user status score.
		public const int Error_PvP_Search_Failed								= 126;	// PvP search Failed.
		public const int Error_Save_Ranking_Failed								= 127;	// Save ranking failed.
		public const int Error_Delete_Ranking_Failed							= 128;	// Delete ranking failed.
		public const int Error_Score_Update_Failed								= 129;	// Score update failed.
		/// <summary>
		/// Codes 130 to 147 carry the Mastermainte prefix.
		/// </summary>
		public const int Error_Mastermainte_Login_Failed						= 130;	// Mastermainte login failed.
		public const int Error_Mastermainte_Not_Login							= 131;	// Mastermainte not login.
		public const int Error_Mastermainte_Create_Account_Failed				= 132;	// Mastermainte create account failed.
		public const int Error_Mastermainte_Password_Incorrect					= 133;	// Mastermainte password incorrect.
		public const int Error_Mastermainte_Delete_Account_Failed				= 134;	// Mastermainte delete account failed.
		public const int Error_Mastermainte_Update_Account_Failed				= 135;	// Mastermainte update account failed.
		public const int Error_Mastermainte_Input_Not_Valid						= 136;	// Mastermainte input not valid.
		public const int Error_Mastermainte_Update_App_Version_Failed			= 137;	// Mastermainte update app version failed.
		public const int Error_No_Entry_Raid_Battle								= 138;	// No entry raid battle.
		public const int Error_Mastermainte_Duplication_Account					= 139;	// Mastermainte duplication account.
		public const int Error_Add_Raid_Damage_Failed							= 140;	// Addd raid damage failed.
		public const int Error_PvP_History_Entry_Failed							= 141;	// PvP history entry failed.
		public const int Error_Mastermainte_Update_Maintenance_Failed			= 142;	// Mastermainte update maintenance failed.
		public const int Error_Event_Cannot_Get_Point							= 143;	// Cannot get event point.
		public const int Error_Mastermainte_Update_Authority_Failed				= 144;	// Mastermainte update authority failed.
		public const int Error_Mastermainte_Create_Authoriry_Failed				= 145;	// Mastermainte create authoriry failed.
		public const int Error_Mastermainte_Delete_Authoriry_Failed				= 146;	// Mastermainte delete authoriry failed.
		public const int Error_Mastermainte_No_Authority						= 147;	// Mastermainte no authority.
		public const int Error_Bike_Parameter_Id_Non							= 148;	// Bike parameter id non.
		public const int Error_Create_Bike_Parameter_Failed						= 149;	// Create bike parameter failed.
		public const int Error_Limited_Bike_Parameter							= 150;	// Limited bike parameter.
		public const int Error_Update_Item_Failed								= 151;	// Update item failed.
		public const int Error_Update_Bike_Failed								= 152;	// Update bike failed.
		public const int Error_Update_Money_Failed								= 153;	// Update money failed.
		public const int Error_Update_Models_Failed								= 154;	// Update models failed.
		public const int Error_Strengthen_Weapon_Failed							= 155;	// Strengthen weapon failed.
		public const int Error_Get_Class_Failed									= 156;	// Get class failed.
		public const int Error_Not_Divide_Model									= 157;	// Not divide model.
		public const int Error_Xa_Transaction_Faild								= 158;	// Xa transaction failed.
		/// <summary>
		/// Roulette failures are spread over several places: 159, 207, 208, 239, 256 and 258.
		/// </summary>
		public const int Error_Roulette_Count_Invalid							= 159;	// Roulette count invalid.
		public const int Error_Mission_Clear_Condition_Invalid					= 160;	// Mission clear condition invalid.
		public const int Error_Mission_Clear_Condition_Not_Exists				= 161;	// Mission clear condition not exists.
		public const int Error_Add_Material_Failed								= 162;	// Add material failed.
		public const int Error_Shuffle_Failed									= 163;	// Shuffle failed.
		public const int Error_Create_Mission_Progress_Failed					= 164;	// Create mission progress failed.
		public const int Error_Enemy_Not_Matched								= 165;	// Enemy not matched.
		public const int Error_Drop_Item_Limit_Count_Exceeded					= 166;	// Drop item limit count exceeded.
		public const int Error_Bike_Material_Not_Exists							= 167;	// Bike material not exists.
		public const int Error_Consume_Material_Failed							= 168;	// Consume material failed.
		public const int Error_Create_Weapon_Failed								= 169;	// Create weapon failed.
		public const int Error_Default_Success_Ratio_Not_Exists					= 170;	// Default success ratio not exists.
		public const int Error_Limit_Success_Ratio_Not_Exists					= 171;	// Limit success ratio not exists.
		public const int Error_Use_Jem_Add_Ratio_Not_Exists						= 172;	// Use jem add ratio not exists.
		public const int Error_Use_Item_Add_Ratio_Not_Exists					= 173;	// Use item add ratio not exists.
		public const int Error_Get_Fever_Time_Failed							= 174;	// Fever timefailed.
		public const int Error_Weapon_Parameter_Shake_Not_Exists				= 175;	// Weapon parameter shake not exists.
		public const int Error_Bike_Parameter_Shake_Not_Exists					= 176;	// Bike parameter shake not exists.
		public const int Error_Id_Not_Exists									= 177;	// Id not exists.
		public const int Error_Weapon_Magnification_Not_Exixts					= 178;	// Weapon magnification not exists.
		public const int Error_Bike_Magnification_Not_Exixts					= 179;	// Bike magnification not exists.
		public const int Error_Consume_Item_Failed								= 180;	// Consume item failed.
		public const int Error_Item_Use_Type_Invalid							= 181;	// Item use type invalid.
		public const int Error_Create_Supporter_Failed							= 182;	// Create supporter failed.
		public const int Error_Sell_Material_Not_Exist							= 183;	// Sell material not exits.
		public const int Error_Divide_Id_Exist									= 184;	// Divide id exists.
		public const int Error_Supporter_Not_Exist								= 185;	// Supporter not exists.
		public const int Error_User_Not_Exist									= 186;	// User not exist.
		public const int Error_Search_User_Self									= 187;	// Search user self.
		public const int Error_Item_Type_Invalid								= 188;	// Type invalid.
		public const int Error_Friend_Count_Limit								= 189;	// Friend count limit.
		public const int Error_Receiver_Friend_Count_Limit						= 190;	// Receiver friend count limit.
		public const int Error_Create_Bike_Failed								= 191;	// Create bike failed.
		public const int Error_Strengthen_Bike_Limited							= 192;	// Strengthen bike limited.
		public const int Error_Strengthen_Weapon_Limited						= 193;	// Strengthen weapon limited.
		public const int Error_Not_Same_Item									= 194;	// Not same item.
		public const int Error_Not_Limit_Level									= 195;	// Not limit level.
		public const int Error_Protected_Item									= 196;	// Protected item.
		public const int Error_Crystal_Count_Invalid							= 197;	// Crystal count invalid.
		public const int Error_Add_Reward_Invalid								= 198;	// Add reward invalid.
		public const int Error_Not_Touch_Rewards_On_Pocket						= 199;	// Not touch rewards on pocket.
		public const int Error_Selected_Invalid_Pocket							= 200;	// Selected invalid pocket.
		public const int Error_Over_Limit_Weapon_Failed							= 201;	// Over limit weapon failed.
		public const int Error_Asset_Bundle_Load_Failed							= 202;	// Asset bundle load failed.
		public const int Error_Material_Not_Enough								= 203;	// Material not enough.
		public const int Error_Not_Target_Evolve_Materia						= 204;	// Not target evolve materia.
		public const int Error_Create_Material_Not_Exists						= 205;	// Create material not eixts.
		public const int Error_Over_Limit_Bike_Failed							= 206;	// Over limit bike failed.
		public const int Error_Roulette_Reward_Count_Invalid					= 207;	// Roulette reward count invalid.
		public const int Error_Roulette_Reward_Invalid							= 208;	// Roulette reward invalid.
		public const int Error_Sell_Material_Not_Selected						= 209;	// Sell material not selected.
		public const int Error_Over_Materia_Count								= 210;	// Over materia count.
		public const int Error_Over_Gift_Count									= 211;	// Over gift count.
		public const int Error_Over_Weapon_Count								= 212;	// Over weapon count.
		public const int Error_Over_Bike_Count									= 213;	// Over bike count.
		public const int Error_Gift_Arleady_Received							= 214;	// Gift already received.
		/// <summary>
		/// The client needs an update before the server will accept the request.
		/// </summary>
		public const int Error_Current_App_Version_Need_Update					= 215;	// Current app version need update.
		/// <summary>
		/// These two codes are the likely failures when claiming achievements.
		/// </summary>
		public const int Error_Achievement_Not_Yet_Achieved						= 216;	// Achievement not yet achieved.
		public const int Error_Achievement_Arleady_Receipt						= 217;	// Achievement already receipt.
		public const int Error_Data_Get_Failed									= 218;	// DB download is failure.
		/// <summary>
		/// Codes 219 and 220 cover entering a serial code.
		/// </summary>
		public const int Error_Serial_Code_Not_Available						= 219;	// Not available serial code.
		public const int Error_Already_Input_Serial_Code						= 220;	// Already input serial code.
		public const int Error_Already_Input_Invite_Code						= 221;	// Already input invite code.
		public const int Error_Purchase_Over_Age								= 222;	// Purchase over callback age.
		public const int Error_Tutorial_Progress_Not_Exists						= 223;	// Tutorial progress not exist.
		public const int Error_Tutorial_Progress_Invalid						= 224;	// Invalid tutorial progress.
		/// <summary>
		/// A network failure has a code of its own, so the listeners can report it through the same
		/// error callback.
		/// </summary>
		public const int Error_Network_Connection_Failed						= 225;	// Network connection failed.
		public const int Error_Event_Time_Over									= 226;	// Event time over
		public const int Error_Input_String_Empty								= 227;	// Input string empty.
		public const int Error_Gasoline_Already_Full							= 228;	// Gasoline alread full.
		public const int Error_Equiped_Weapon_Decompose							= 229;	// Equiped weapon decompose.
		public const int Error_Equiped_Bike_Decompose							= 230;	// Equiped bike decompose.
		public const int Error_Invalid_Word										= 231;	// Invalid word.
		public const int Error_Strengthen_Materia_Not_Selected_Material			= 232;	// Strengthen materia not selected material.
		public const int Error_Limit_Extend_Weapon_Count						= 233;	// Limit extend weapon count.
		public const int Error_Limit_Extend_Bike_Count							= 234;	// Limit extend bike count.	
		public const int Error_Limit_Extend_Materia_Count						= 235;	// Limit extend materia count.
		public const int Error_Supporter_Unable_Sortie							= 236;	// Supporter abandoned enable sortie.
		public const int Error_Over_Gem_Limit									= 237;	// Over gem limit.
		public const int Error_Information_Not_Found							= 238;	// Information not found.
		public const int Error_Roulette_Tariff_Not_Exist						= 239;	// Roulette tariff not exist.
		public const int Error_Invite_Mutually									= 240;	// Mutually friend require.
		public const int Error_Achievement_Not_Exist							= 241;	// Achievement not exist.
		public const int Error_Killed_Drop_Enemy_Request_Invalid				= 242;	// Invalid parameter of kill drop enemy in drop exchange.
		public const int Error_Killed_Rare_Enemy_Request_Invalid				= 243;	// Invalid parameter of kill rare enemy in drop exchange.
		public const int Error_Strengthen_Material_Ticket_Not_Enough			= 244;	// Enhancement material ticket not enough.
		public const int Error_Strengthen_Ticket_Not_Exists						= 245;	// ENHANCEMEMT's ticket not exists.
		public const int Error_Over_Limit_Ticket_Not_Exists						= 246;	// OVER LIMIT's ticket not exists.
		public const int Error_Materia_Evoution_Ticket_Not_Exists				= 247;	// MATERIA EVOLUTION's ticket not exists.
		public const int Error_Daily_Mission_Time_Over							= 248;	// Daily mission time over.
		public const int Error_Mako_Material_Not_Exists							= 249;	// Mako material not exists.
		public const int Error_Mako_Compose_Not_Selected_Material				= 250;	// Mako compose not selected material.
		public const int Error_Mako_Composie_Count_Limited						= 251;	// Mako composit count limited.
		public const int Error_Mako_Composie_Frame_Count_Limited				= 252;	// Mako composit frame count limited.
		public const int Error_Mako_Release_Item_Not_Exists						= 253;	// Mako release item not exists.
		public const int Error_Not_Target_Mako_Material							= 254;	// Not target mako material.
		public const int Error_Not_Target_Mako_Materia							= 255;	// Not target mako materia.
		public const int Error_Roulette_Event_Not_Start							= 256;	// Roulette event not start.
		public const int Error_Gift_Box_Already_Full							= 257;	// Gift box already full.
		public const int Error_Premium_Roulette_Ticket_Not_Exists				= 258;	// Premium roulette ticket not exists.
		public const int Error_Prest_Update_Failed								= 259;	// Failed to prest update.
		/// <summary>
		/// Codes 260 to 263 cover raids.
		/// </summary>
		public const int Error_Raid_Not_Exist									= 260;	// Raid is not exist.Raid status.
		public const int Error_Raid_Already_Dead								= 261;	// Raid is already dead.
		public const int Error_Raid_Already_Lost								= 262;	// Raid evnet is already lost.
		public const int Error_Raid_Rescue_Count_Limit_Over						= 263;	// Rescue count limit over.
		public const int Error_Supporter_Recovery_Item_Not_Exists				= 264;	// Supporter Recovert item not exists
		public const int Error_Supporter_Already_Recovery						= 265;	// Supporter already recovery.
		/// <summary>
		/// This is the highest code in the table. A new code must take an unused value that the
		/// server agrees on.
		/// </summary>
		public const int Error_Over_Achievement_Point_Count						= 266;	// Over over achievement point count.
	}
}

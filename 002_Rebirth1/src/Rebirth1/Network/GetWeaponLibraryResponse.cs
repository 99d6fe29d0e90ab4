/*
 * Converts the reply's "weapon_libraries" array into WeaponLibrary entries with text fields and an
 * archived flag, stores them in weaponLibraryList and calls complete. The list is built in a local
 * first and assigned only after every entry has parsed, so a failing entry leaves the property as
 * it was.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public class GetWeaponLibraryResponse : ResponseBase
    {
        public List<WeaponLibrary> weaponLibraryList { get; set; }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            var weaponLibraryList = response["weapon_libraries"] as List<object>;

            List<WeaponLibrary> createWeaponLibraryList = new List<WeaponLibrary>();

            foreach (Dictionary<string, object> dic in weaponLibraryList)
            {
					var weaponLibrary = new WeaponLibrary();
					// Every numeric field, name and description included, must arrive as a boxed
					// long. It is cast first and then turned to text, so a string or double value
					// throws InvalidCastException.
					weaponLibrary.WeaponId = ((long)dic["weapon_id"]).ToString();
					weaponLibrary.Name = ((long)dic["name"]).ToString();
					weaponLibrary.Description = ((long)dic["description"]).ToString();
					weaponLibrary.Rarity = ((long)dic["rarity"]).ToString();
					weaponLibrary.SkillId = ((long)dic["skill_id"]).ToString();
					weaponLibrary.AttackRange = ((long)dic["attack_range"]).ToString();
					// The archived flag is read from the key "is_achived" and must be a boxed
					// bool.
					weaponLibrary.IsArchived = (bool)dic["is_achived"];

					createWeaponLibraryList.Add(weaponLibrary);
            }

            this.weaponLibraryList = createWeaponLibraryList;
            complete();
        }
       
        public class WeaponLibrary
        {
            public WeaponLibrary()
            {
        
            }
	
            public string WeaponId { get; set; }

            public string Name{ get; set; }

            public string Description{ get; set; }

            public string Rarity{ get; set; }

            public string SkillId{ get; set; }

            public string AttackRange{ get; set; }

            public bool IsArchived{ get; set; }
        }
    }
}

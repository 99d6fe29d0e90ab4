/*
 * Reads a double-up result. user is optional, but the five scalar fields and the
 * "double_up_target" list are read without key checks, so each one is required. Unlike the other
 * replies, it calls complete synchronously and does not touch tables.
 */
using System.Collections.Generic;
using Rebirth1.Model;
using UnityLibs;

namespace Rebirth1.Network
{
    public class DoubleUpResponse : ResponseBase
    {
        public DoubleUpResponse()
        {

        }
        public long DoubleUpGem { get; set; }
        public long DoubleUpRate { get; set; }
        public bool IsDoubleUpBonus { get; set; }
        public bool IsDoubleUpBonusMultiple { get; set; }
        public long DoubleUpBonusPoint { get; set; }
        public List<DoubleUpTarget> DoubleUpTargets { get; set; }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            if (response.ContainsKey("user"))
            {
                gv.Instance.My = new gv.User(response["user"] as Dictionary<string, object>);
            }

            // Integers are unboxed as long and flags as bool. A missing key throws
            // KeyNotFoundException, and a value of another boxed type throws InvalidCastException.
            DoubleUpGem = (long)response["double_up_gem"];
            DoubleUpRate = (long)response["double_up_rate"];
            IsDoubleUpBonus = (bool)response["is_double_up_bonus"];
            IsDoubleUpBonusMultiple = (bool)response["is_double_up_bonus_multiple"];
            DoubleUpBonusPoint = (long)response["double_up_bonus_point"];

            // DoubleUpTargets is recreated for each reply, with one DoubleUpTarget per list entry
            // in the order the server sent them.
            DoubleUpTargets = new List<DoubleUpTarget>();
            foreach(var double_up_target in response["double_up_target"] as List<object>)
            {
                DoubleUpTargets.Add(new DoubleUpTarget(double_up_target as Dictionary<string, object>));
            }
            complete();
        }

        public class DoubleUpTarget
        {
            public DoubleUpTarget(Dictionary<string, object> dic)
            {
                // The boxed long is unboxed first, then narrowed to int and cast to the enum,
                // because an enum cannot be unboxed from a boxed long; for example, 3L becomes
                // (GameEnum.Item)3.
                DoubleUpBonusTargetType = (GameEnum.Item)(int)((long)dic["double_up_bonus_target_type"]);
                DoubleUpBonusTargetId = (long)dic["double_up_bonus_target_id"];
            }
            public GameEnum.Item DoubleUpBonusTargetType { get; set; }
            public long DoubleUpBonusTargetId { get; set; }
        }
    }
}

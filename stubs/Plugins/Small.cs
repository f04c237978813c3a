// Stand-ins for three small plug-ins and UnityScript's runtime: Detonator (an explosion effect's
// size and detail), WheelAlignment (a wheel's springs switch) and UnityScript.Lang.UnityBuiltins
// (parseFloat / parseInt as UnityScript parses).
using System;
using System.Globalization;
using UnityEngine;

public class Detonator : MonoBehaviour
{
    public float size = 10f;
    public float detail = 1f;
}

public class WheelAlignment : MonoBehaviour
{
    public WheelCollider CorrespondingCollider;
    public bool springs = true;
}

namespace UnityScript.Lang
{
    public static class UnityBuiltins
    {
        public static float parseFloat(object value)
        {
            if (value is IConvertible && !(value is string)) return Convert.ToSingle(value, CultureInfo.InvariantCulture);
            float result;
            return float.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : float.NaN;
        }
        public static int parseInt(object value)
        {
            if (value is IConvertible && !(value is string)) return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            var s = Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
            int end = 0;
            if (end < s.Length && (s[end] == '-' || s[end] == '+')) end++;
            while (end < s.Length && char.IsDigit(s[end])) end++;
            int result;
            return int.TryParse(s.Substring(0, end), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
        }
    }
}

// Stand-in for the RuntimeInspector store asset: the colour picker keeps its callbacks (the player picks the colour); GetAllVariables lists a type's members.
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace RuntimeInspectorNamespace
{
    public class ColorPicker : MonoBehaviour
    {
        public delegate void OnColorChanged(Color32 color);
        OnColorChanged changed, confirmed;
        public Color32 color { get; private set; }

        public void Show(OnColorChanged onColorChanged, OnColorChanged onColorConfirmed, Color initialColor, Canvas referenceCanvas)
        {
            changed = onColorChanged; confirmed = onColorConfirmed; color = initialColor;
        }
        // Stand-in only: the player moves the picker to c.
        public void Pick(Color32 c) { color = c; changed?.Invoke(c); }
        // Stand-in only: the player confirms the current colour.
        public void Confirm() { confirmed?.Invoke(color); }
    }

    public static class RuntimeInspectorUtils
    {
        // Public instance fields, then public instance properties, in declaration order.
        public static MemberInfo[] GetAllVariables(this System.Type type)
        {
            var flags = BindingFlags.Public | BindingFlags.Instance;
            return type.GetFields(flags).Cast<MemberInfo>()
                .Concat(type.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0))
                .OrderBy(m => m is PropertyInfo).ThenBy(m => m.MetadataToken).ToArray();
        }
    }
}

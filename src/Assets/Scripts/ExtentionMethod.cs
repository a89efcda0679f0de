/*
 * Small extension helpers: a reflection check for whether an attribute is present, and shorthand
 * for a RectTransform's rect width and height, which the resizing grid layout uses.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;


namespace HyperCasual
{
    public static class ReflectionExtensions
    {
        public static bool HasCustomAttribute<T>(this MemberInfo mi, bool inherit) where T : System.Attribute
        {
            // True when at least one attribute of type T, or of a type derived from it, is found.
            return mi.GetCustomAttributes(typeof(T), inherit).Any();
        }
    }

    public static class RectTransformExtensions
    {
        public static float GetWidth(this RectTransform rectTransform)
        {
            return rectTransform.rect.width;
        }

        public static float GetHeight(this RectTransform rectTransform)
        {
            return rectTransform.rect.height;
        }
    }
}

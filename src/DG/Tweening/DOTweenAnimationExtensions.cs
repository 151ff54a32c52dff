/*
 * Adds a type test for components used with DOTween animations.
 */
using UnityEngine;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class DOTweenAnimationExtensions
    {
        /// <summary>
        /// Returns TRUE if the given DOTweenAnimation target is of type T or is a subclass of T.
        /// Works also with interfaces (like ITweenable) and abstract classes (like Component)
        /// </summary>
        public static bool IsSameOrSubclassOf<T>(this Component t)
        {
            // The is operator is false for a null component as well as for an unrelated type.
            return t is T;
        }
    }
}

/*
 * Holds a pair of integer coordinates as a mutable value type.
 */
using UnityEngine;
using EasyMotion2D;
using EasyMotion2D.TableDefines;

namespace GameDefine
{
    public struct iPoint
    {
        public int x;
        public int y;

        /// <summary>
        /// The first argument becomes x and the second becomes y.
        /// </summary>
        public iPoint(int a, int b)
        {
            x = a;
            y = b;
        }
    }
}

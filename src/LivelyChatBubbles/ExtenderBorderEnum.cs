/*
 * Serializable enum naming four sides, Bottom through Top, with values 0 to 3.
 */
using System;
using UnityEngine;

namespace LivelyChatBubbles
{
    [Serializable]
    public enum ExtenderBorderEnum
    {
        Bottom,
        Left,
        Right,
        Top
    }
}

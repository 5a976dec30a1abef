/*
 * Names seven numbered tag values, from Array = 1 to FloatValue = 7, for kinds of JSON node.
 */
using System;

namespace SimpleJSON
{
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3,
        IntValue = 4,
        DoubleValue = 5,
        BoolValue = 6,
        FloatValue = 7,
    } 
}

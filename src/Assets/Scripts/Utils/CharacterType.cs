/*
 * Bit flags, so types combine with the | operator: Any_Kid is 0x4|0x8 = 0xC, and Any covers all
 * six at 0x3F.
 */
using System;

[Flags]
public enum CharacterType
{
    None = 0x0,
    Adult_Male = 0x1,
    Adult_Female = 0x2,
    Kid_Male = 0x4,
    Kid_Female = 0x8,
    Baby = 0x10,
    Cat = 0x20,
    Any_Kid = 0x4 | 0x8,
    Any_Adult = 0x1 | 0x2,
    Any_GrownUp = 0x1 | 0x2 | 0x4 | 0x8,
    Cat_Or_Baby = Cat | Baby,
    Any = Any_Kid | Any_Adult | Baby | Cat
}

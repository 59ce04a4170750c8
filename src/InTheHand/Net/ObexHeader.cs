/*
 * Names the one-byte header codes used in object-exchange file transfers, so each value can be
 * written directly as a header's first byte.
 */
using System;

namespace InTheHand.Net
{
    public enum ObexHeader : byte
    {
        ApplicationParameter    = 0x4C,
        AuthenticationChallenge = 0x4D,
        AuthenticationResponse  = 0x4E,
        Body                    = 0x48,
        /// <summary>
        /// The top two bits give the value's form: 0x00 text, 0x40 bytes, 0xC0 a four-byte number,
        /// as here.
        /// </summary>
        ConnectionID            = 0xCB,
        Count                   = 0xC0,
        Description             = 0x05,
        EndOfBody               = 0x49,
        Http                    = 0x47,
        Length                  = 0xC3,
        Name                    = 0x01,
        ObjectClass             = 0x4F,
        PalmCreatorID           = 0xCF,
        Target                  = 0x46,
        Time4Byte               = 0xC4,
        TimeIso8601             = 0x44,
        Type                    = 0x42,
        Who                     = 0x4A,
        /// <summary>
        /// Zero, so an unset ObexHeader defaults to None.
        /// </summary>
        None                    = 0x00,
    }
}

// Stands in for the NCMB (cloud back end) SDK's error type, which the game's NCMB callbacks carry.
using System;

namespace NCMB
{
    public class NCMBException : Exception
    {
    }
}

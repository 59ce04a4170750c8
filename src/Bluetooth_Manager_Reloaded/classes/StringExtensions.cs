/*
 * Makes a value safe to put inside an SQL string literal: each single quote is doubled.
 */
namespace Bluetooth_Manager_Reloaded.classes
{
    public static class StringExtensions
    {
        public static string FixSQL( this string value )
        {
            return value.Replace( "'" , "''" );
        }
    }
}

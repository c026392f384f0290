/*
 * Declares an empty class with no fields or methods.
 */
namespace TalraTia.Tech.Buttons
{
    public class HapticTypes
    {
    }
}

/*
 * Subclass of AAMonoBehaviour that adds no members of its own.
 */
namespace TalroDor.Internal
{
    public class AAUIMonoBehaviour : AAMonoBehaviour
    {
    }
}

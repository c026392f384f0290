/*
 * Empty subclass of AAMonoBehaviour that adds no members.
 */
namespace TalroDor.Internal
{
    public class PrefabMonoBehavior : AAMonoBehaviour
    {
    }
}

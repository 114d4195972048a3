/*
 * Declares an empty public class in the Volume namespace with no members.
 */
namespace Volume
{
    public class CInterpreters
    {
    }
}

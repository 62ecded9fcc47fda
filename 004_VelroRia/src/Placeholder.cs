/*
 * Declares an empty class with only a parameterless constructor.
 */
namespace VelroRia
{
    public class Placeholder
    {
        public Placeholder()
        {
        }
    }
}

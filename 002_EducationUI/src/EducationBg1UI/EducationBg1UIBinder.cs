/*
 * Registers no extension classes for this package; BindAll does nothing.
 */
namespace EducationBg1UI
{
    public class EducationBg1UIBinder
    {
        public static void BindAll()
        {
        }
    }
}

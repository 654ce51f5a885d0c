/*
 * Declares an internal class with only an empty constructor.
 */
namespace eMIS.Web
{
    class eJGridView
    {
        public eJGridView()
        {
        }
    }
}

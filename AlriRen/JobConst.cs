/*
 * Groups a string constant; because the class is abstract, it cannot be instantiated.
 */
namespace AlriRen
{
    public abstract class JobConst
    {
        public const string HTA_TYPE_BOARD = "TO BE DEFINE";
    }
}

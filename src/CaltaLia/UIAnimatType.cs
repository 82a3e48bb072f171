/*
 * Lists two UI animation kinds, Alpha and Translation, numbered zero and one.
 */
namespace CaltaLia
{
    public enum UIAnimatType
    {
        Alpha,
        Translation,
    }
}

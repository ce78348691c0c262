/*
 * Three adding strategies, Default, Add and Replace, with Default as the zero value.
 */
namespace Ellemex.Recode.Helper
{
    public enum AddingStrategy
    {
        Default = 0,
        Add = 1,
        Replace = 2,
    }
}

/*
 * Holds constant configuration key strings. Each one is the class name, a dot and the field name,
 * so the key text identifies its field.
 */
namespace Ellemex.Framework.SmmContracts
{
    public static class SmmConfiguration
    {
        public const string OipmDatabasePath = "SmmConfiguration.OipmDatabasePath";
        public const string GmdsDatabasePath = "SmmConfiguration.GmdsDatabasePath";
        public const string EllemexApplicationId = "SmmConfiguration.EllemexApplicationId";
        public const string PolicyParameters = "SmmConfiguration.PolicyParameters";
    }
}

/*
 * Public enum of three script revision options with values 0, 1 and 2.
 */
namespace PlayFab.ClientModels
{
    public enum CloudScriptRevisionOption
    {
        Live = 0,
        Latest = 1,
        Specific = 2
    }
}

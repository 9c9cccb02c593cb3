/*
 * Adds nothing to ChooseGameServerResponseTO, reusing its isLike, host and port fields.
 */
namespace BRINOLIO.ServerApi
{
    public class GameCheckResponseTO : ChooseGameServerResponseTO
    {
    }
}

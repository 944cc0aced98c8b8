/*
 * Lists seven named sound cues as enum values, in declaration order.
 */
namespace BUDGIE_SOUNDER_CONTROLLER
{
    public enum BUDGIE_SOUND
    {
        LEFT_LEG,
        RIGHT_LEG,
        JUMP,
        ATTACK,
        HIT,
        GOT_HIT,
        WATER_SPLASH,
    }
}

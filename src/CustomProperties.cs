// Player property keys: the value names are sent as they are.
public enum CustomProperties
{
    POINTS_SCORE,
    FRAG_SCORE,
    DEATH_SCORE,
    PLAYER_RANK
}

public enum LocationNodeType
{
    GENERIC,
    COP_CHECK,
    COP_CHECK_ON_EXIT,
    TELEPHONE,
    BLOCKED_ZONE,
    SPAWN,
    EXIT_POINT,
    SHOW,
    ANY
}

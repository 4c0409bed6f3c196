/// <summary>
/// Takes damage, either typed with a suspicion flag or as a non-lethal amount.
/// </summary>
public interface DamageTarget
{
    void ReceiveDamage(float amount, DamageType damageType, bool isSuspicious = true, string twitchID = "");
    void ReceiveNonLethalDamage(float amount, string twitchID = "");
}

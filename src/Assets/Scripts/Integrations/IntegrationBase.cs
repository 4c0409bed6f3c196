/// <summary>
/// Gates an integration's hooks on an enabled flag: Update forwards to OnUpdate only while enabled,
/// and Enable or Disable call OnEnable or OnDisable only when the flag actually changes, so
/// repeated calls do nothing.
/// </summary>
public abstract class IntegrationBase
{
    protected bool enabled = false;

    protected IntegrationBase()
    {
    }

    public void Update()
    {
        if (this.enabled)
        {
            this.OnUpdate();
        }
    }

    public void Enable()
    {
        if (this.enabled)
        {
            return;
        }

        this.enabled = true;
        this.OnEnable();
    }

    public void Disable()
    {
        if (!this.enabled)
        {
            return;
        }

        this.enabled = false;
        this.OnDisable();
    }

    protected abstract void OnUpdate();

    protected abstract void OnEnable();

    protected abstract void OnDisable();
}

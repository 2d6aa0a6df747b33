// Stand-in for NGUI's EventDelegate: only the callback type that UITweener.SetOnFinished takes.
public class EventDelegate
{
    public delegate void Callback();
}

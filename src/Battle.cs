namespace Battle
{
    /// <summary>
    /// BattleUIController opens the namespace Battle with a using directive but takes nothing
    /// from it; C# needs a namespace to hold a type before it can be opened, so this marker is
    /// its only member.
    /// </summary>
    internal static class BattleNamespace
    {
    }
}

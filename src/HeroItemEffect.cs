/*
 * Base for item effects; RemoveEffect must undo what ApplyEffect added.
 */
using Newtonsoft.Json;

public abstract class HeroItemEffect
{
    abstract internal void ApplyEffect(HeroInformation hero);
    abstract internal void RemoveEffect(HeroInformation hero);
}

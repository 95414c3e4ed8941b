/// <summary>
/// Lists skill types; improveChance returns the given chance unchanged.
/// </summary>
public class Skill
{
    public Skill()
    {
            
    }

    public float improveChance(float baseChance)
    {
        return baseChance;
    }

    /** SKILL ENUMERATION **/
    public enum Type
    {

        noskill,
        stone_working

    };
}

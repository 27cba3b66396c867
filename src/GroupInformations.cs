/*
 * Hero class, its base hero information and its capacity list.
 */
using System.Collections.Generic;

public class GroupInformations
{
	public HeroClass Class;

	public HeroInformation BaseHeroInformation;

	public List<BaseCapacity> Capacities = new List<BaseCapacity>();
}

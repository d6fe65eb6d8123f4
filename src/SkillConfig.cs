/*
 * Holds one skill row as an immutable ID, name and description, set only through the constructor.
 */
using UnityEngine;

public class SkillConfig
{
	public readonly int ID;
	public readonly string Name;
	public readonly string Describe;
	
	public SkillConfig(int ID
						,string Name
						,string Describe
						)
	{
		this.ID = ID;
		this.Name = Name;
		this.Describe = Describe;
	}
}

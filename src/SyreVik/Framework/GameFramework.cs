/*
 * Empty base for components that GameManager creates and finds by exact type.
 */
namespace SyreVik.Framework
{

	using UnityEngine;
	
	public abstract class GameFramework : MonoBehaviour
	{
		
	}
}

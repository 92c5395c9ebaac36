/*
 * Declares an empty class that holds no fields or methods.
 */
using UnityEngine;

public class PetsRouteClass
{

	
}

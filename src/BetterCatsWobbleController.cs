/*
 * Subclass of CatsWobbleController that inherits every member unchanged and adds none.
 */
using UnityEngine;

public class BetterCatsWobbleController : CatsWobbleController
{
}

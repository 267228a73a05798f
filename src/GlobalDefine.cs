/*
 * Shared constants. Chapter id 0 is reserved for endless mode.
 */
using UnityEngine;

public class GlobalDefine 
{
    public const int ENDLESS_MODE_CHAPTER_ID = 0;
}

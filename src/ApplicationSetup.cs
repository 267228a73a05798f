/*
 * Runs a startup callback at most once per process: the flag is set before block runs, even when
 * block is null.
 */
using System;

public class ApplicationSetup{
    static bool isInitialized = false;

    /// <summary>
    /// 运行初始化回调 就一次
    /// </summary>
    /// <param name="block">Block.</param>
    public static void Initialize(Action block){
        if (!isInitialized) {
            isInitialized = true;
            if (block != null) {
                block ();
            }
        }
    }
}

/*
 * Creates one shared T per type argument when the class is first used; after RemoveSingleton
 * nothing here recreates it.
 */
using UnityEngine;

public class Singleton<T> where T : class, new() {
    public Singleton() {
    }

    static Singleton() {
        Instance = new T();
    }


    public static T Instance { get; private set; }

    public static bool HasInstance {
        get { return Instance != null; }
    }

    public static void RemoveSingleton() {
        Instance = null;
    }
}

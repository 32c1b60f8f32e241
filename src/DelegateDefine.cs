/*
 * Generic void callback delegates taking zero to three typed arguments, shared across the game.
 */
using System;
using UnityEngine;

//Delegate define should be placed here

public delegate void CallBack();

public delegate void CallBack<T>(T t);

public delegate void CallBack<T, V>(T t, V v);

public delegate void CallBack<T, V, U>(T t, V v, U u);

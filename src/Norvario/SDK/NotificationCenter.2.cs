/*
 * Namespaced duplicates of the notification name enum and of the target-plus-action struct.
 */
using System;
using UnityEngine;
using Norvario.SDK;

namespace Norvario.SDK{
public enum NotificationName{
	RefreshGlod,
	RefreshLanguage
}

public struct NotCenterStruct{
	public object regTaget;
	public Action<object> action;
}
}

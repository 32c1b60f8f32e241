/*
 * Captures every Unity log message through Application.logMessageReceived and draws the list in an
 * IMGUI window across the top quarter of the screen. HandleLog fills the list. OnGUI rebuilds the
 * window on every GUI event, drawing the scrolling entries and a toolbar to clear, hide or
 * collapse them. Closing only hides the window: messages keep being recorded, and an error or
 * exception reopens it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Utility that logs all debug messages to the screen.
/// Used to debug in builds.
/// </summary>
public class LogToScreen : MonoBehaviour
{
    private struct Log
    {
        public string message;
        public string stackTrace;
        public LogType type;
    }

    /// <summary>
    /// The screen size is read again in Awake, so the window spans the full width and a quarter of
    /// the height at startup.
    /// </summary>
    private static Rect windowRect = new Rect(
			0,
			0,
			Screen.width,
			Screen.height / 4);

    private static readonly GUIContent clearLabel = new GUIContent("Clear", "Clear the contents of the console.");
    private static readonly GUIContent collapseLabel = new GUIContent("Collapse", "Hide repeated messages.");
    private static readonly GUIContent closeLabel = new GUIContent("Close", "Hide Consolo.");

    /// <summary>
    /// All five LogType values are mapped, so the direct lookup in DrawLogsList always finds a
    /// colour.
    /// </summary>
    private readonly Dictionary<LogType, Color> logTypeColors = new Dictionary<LogType, Color>
	{
        { LogType.Assert, Color.white },
		{ LogType.Error, Color.red },
		{ LogType.Exception, Color.red },
		{ LogType.Log, Color.white },
		{ LogType.Warning, Color.yellow },
	};

    private List<Log> logs = new List<Log>();
    private Vector2 scrollPosition;

    private bool collapse = false;

    public bool m_DrawWindow = true;

    private void Awake()
    {
        Application.logMessageReceived += HandleLog;
        windowRect = new Rect(0, 0, Screen.width, Screen.height / 4);
    }

    private void OnDestroy()
    {
        Application.logMessageReceived -= HandleLog;
    }

    private void OnGUI()
    {
        
        // Fonts and scrollbar sizes are set on the shared GUI.skin on every GUI call, before the
        // window is laid out.
        GUI.skin.label.fontSize = 30;
        GUI.skin.toggle.fontSize = GUI.skin.button.fontSize = 40;
        GUI.skin.verticalScrollbar.fixedWidth = GUI.skin.horizontalScrollbar.fixedHeight = 50;
        GUI.skin.verticalScrollbarThumb.fixedWidth = GUI.skin.horizontalScrollbarThumb.fixedHeight = 50;
        GUI.skin.toggle.fixedWidth = 200;
        if (m_DrawWindow)
        {
            windowRect = GUILayout.Window(1, windowRect, DrawConsoleWindow, "Console");
        }
    }

    private void DrawConsoleWindow(int windowID)
    {
        DrawLogsList();
        DrawToolbar();
    }

    private void DrawLogsList()
    {
        // Begin a scroll view. All rects are calculated automatically -
        // it will use up any available screen space and grow/shrink on resize.
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);

        for (int i = 0; i < logs.Count; i++)
        {
            Log log = logs[i];

            // Collapse hides an entry only when it matches the entry just before it. For example,
            // A, A, B, A shows as A, B, A.
            if (collapse && i > 0)
            {
                string message = logs[i - 1].message;

                if (log.message == message)
                {
                    continue;
                }
            }

            GUI.skin.label.normal.textColor = logTypeColors[log.type];
            // Stack traces are shown only for exceptions.
            if (log.type == LogType.Exception)
            {
                GUILayout.Label(log.message + "\n" + log.stackTrace);
            }
            else
            {
                GUILayout.Label(log.message);
            }
        }

        // End the scroll view that we began above.
        GUILayout.EndScrollView();
    }

    private void DrawToolbar()
    {
        // Begin a horizontal ribbon at the bottom of the window.

        GUILayout.BeginHorizontal();

        if (GUILayout.Button(clearLabel))
        {
            logs.Clear();
        }

        if (GUILayout.Button(closeLabel))
        {
            m_DrawWindow = false;
        }

        collapse = GUILayout.Toggle(collapse, collapseLabel);

        GUILayout.EndHorizontal();
    }

    private void HandleLog(string message, string stackTrace, LogType type)
    {
        if (m_DrawWindow == false)
        {
            // While the window is hidden, only an error or exception turns it back on; all other
            // messages are still stored.
            m_DrawWindow = (type == LogType.Exception || type == LogType.Error);
        }
        logs.Add(new Log
        {
            message = message,
            stackTrace = stackTrace,
            type = type
        });
    }
}

/*
 * Panel whose behaviour comes wholly from PanelOpenChatBase; it adds no members.
 */
using UnityEngine;
using UnityEngine.UI;

public class M1SuspectDiePanel : PanelOpenChatBase {  
	
}

/*
 * Serializable case-closing record with an ID, a CloseCaseHp value and a list of flows.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CloseCaseInfo
{
    public string ID = string.Empty;
    public string CloseCaseHp;
    public List<CloseCaseFlows> Flows;
}

/*
 * Component whose initializer is empty; it adds no behaviour.
 */
using UnityEngine;

public class ComSkillEff : ComBase
{
    protected override void OnInit(object data)
    {
    }
}

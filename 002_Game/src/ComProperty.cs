/*
 * Holds a character's CharPropertyData and passes protobuf property updates on to it. OnInit must
 * run before UpdatePropertyData, since the update calls into _propertyData.
 */
using Google.Protobuf.Collections;
using NetCmd;
using UnityEngine;

public class ComProperty : ComBase
{
    private CharPropertyData _propertyData;

    public CharPropertyData propertyData
    {
        get => _propertyData;
        set => _propertyData = value;
    }


    protected override void OnInit(object data)
    {
        // Data that is already a CharPropertyData is used as is. Anything else is passed to the
        // CharPropertyData constructor along with the agent's objId.
        _propertyData = data as CharPropertyData;
        if (_propertyData == null)
        {
            _propertyData = new CharPropertyData(data, _agent.objId);
        }
    }

    public void UpdatePropertyData(RepeatedField<PerProperty> properties)
    {
        _propertyData.UpdateProperties(properties);
    }
}

/*
 * Contract for objects that receive a DataSource through ReceiveData.
 */
using UnityEngine;

public interface IReceiver
{
    void ReceiveData(DataSource source);
}

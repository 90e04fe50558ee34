// Stand-in for Photon PUN classic's PhotonView (network identity of an object; RPCs run on this client only).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
    // 0: a scene object (no owner); otherwise the owning player's ID.
    public int ownerId;

    int _viewID;

    public int viewID
    {
        get
        {
            // Reading an ID of 0 allocates one here, while in PUN an unset viewID reads 0.
            if (_viewID == 0)
                _viewID = PhotonNetwork.AllocateViewID(this);
            return _viewID;
        }
        set
        {
            PhotonNetwork.SetViewID(this, _viewID, value);
            _viewID = value;
        }
    }

    public new PhotonPlayer owner
    {
        get { return PhotonPlayer.Find(ownerId); }
    }

    public bool isMine
    {
        // Alone, this client is master of any room it is in, so it owns the scene objects there.
        get { return ownerId == PhotonNetwork.player.ID || (ownerId == 0 && PhotonNetwork.room != null); }
    }

    void Awake()
    {
        // PUN only registers a view whose ID is already set, but here a view without an ID is
        // given one.
        if (_viewID == 0)
            _viewID = PhotonNetwork.AllocateViewID(this);
    }

    public static PhotonView Find(int viewID)
    {
        return PhotonNetwork.FindView(viewID);
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        // Others reach nobody: no other client is connected.
        if (target == PhotonTargets.All)
            ExecuteRpc(methodName, parameters);
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        // Only this client's own player runs the RPC here, while PUN would send it to any player.
        if (targetPlayer != null && targetPlayer.isLocal)
            ExecuteRpc(methodName, parameters);
    }

    void ExecuteRpc(string methodName, object[] parameters)
    {
        PhotonMessageInfo info = new PhotonMessageInfo();
        info.sender = PhotonNetwork.player;
        info.photonView = this;

        bool found = false;
        foreach (UnityEngine.MonoBehaviour component in GetComponents<UnityEngine.MonoBehaviour>())
        {
            object[] args;
            MethodInfo method = FindRpcMethod(component.GetType(), methodName, parameters, info, out args);
            if (method == null)
                continue;
            found = true;
            method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
        if (!found)
            Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" that takes " + parameters.Length + " argument(s).");
    }

    static MethodInfo FindRpcMethod(System.Type type, string methodName, object[] parameters, PhotonMessageInfo info, out object[] args)
    {
        foreach (MethodInfo method in Messages.Find(type, methodName))
        {
            ParameterInfo[] declared = method.GetParameters();
            if (declared.Length == parameters.Length && Messages.Fits(declared, parameters))
            {
                args = parameters;
                return method;
            }
            if (declared.Length == parameters.Length + 1
                && declared[parameters.Length].ParameterType == typeof(PhotonMessageInfo)
                && Messages.Fits(declared, parameters))
            {
                List<object> withInfo = new List<object>(parameters);
                withInfo.Add(info);
                args = withInfo.ToArray();
                return method;
            }
        }
        args = null;
        return null;
    }
}

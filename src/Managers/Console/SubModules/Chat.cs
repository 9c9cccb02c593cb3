/*
 * Admin commands for chat. They keep a room name in PlayerPrefs, print connection status, and send
 * a common message as local profile 0 to the stored room. Because the room lives in PlayerPrefs
 * under one key, it survives restarts. Room and ResetRoom change it and then print the status.
 */
using UnityEngine;
using BRINOLIO.ServerApi.Chat;
using BRINOLIO.Gameplay;
using System;

namespace BRINOLIO.Managers.Console.SubModules
{
    [AccessLevel(AccessGroup.Admin)]
    public class Chat : SubModuleBase
    {
        const string ROOM_PREF = "Console.Chat.room";

        public string room
        {
            // An empty string is returned when no room has been stored.
            get { return PlayerPrefs.GetString(Chat.ROOM_PREF, string.Empty); }
            set { PlayerPrefs.SetString(Chat.ROOM_PREF, value); }
        }

        public override void OnStartLate()
        {
            base.OnStartLate();
        }

        [Executable, Help("Prints chat status")]
        public string Status()
        {
            // Outside play mode the command prints nothing and returns an empty result.
            if (!Application.isPlaying) 
                return string.Empty;

            screen.AddLine("------------------------------------------------");
            screen.AddLine("Connected: {0}", ChatManager.instance.IsConnected().ToString());
            screen.AddLine("Room: {0}", this.room);
            screen.AddLine("------------------------------------------------");

            return string.Empty;
        }

        [Executable, Help("Resets room name")]
        public string ResetRoom()
        {
            room = string.Empty;
            return Status();
        }

        [Executable, Help("Set up room name")]
        public string Room(string name)
        {
            room = name;
            return Status();
        }

        [Executable, Help("Send chat msg")]
        public string Send(string text)
        {
            if (!Application.isPlaying)
                return string.Empty;

            // Send checks in order: play mode, chat connection, then the local profile. Each
            // failed check returns before any message is built.
            if (!ChatManager.instance.IsConnected())
                return "ChatManager.IsConnected() returns false";

            var me = SocialUtils.GetActive().GetLocalProfile(0);

            if (me == null)
                return "UsersManager::GetMyInfo() returns null";

            // The message takes its room from the stored preference and its sender id and name
            // from the local profile. The message type is the Common value cast to a byte.
            ChatMsg msg = new ChatMsg();
            msg.messageType = (byte)ChatMessageType.Common;
            msg.room = this.room;
            msg.senderId = me.serverUserId;
            msg.sender = me.userName;
            msg.msg = text;

            ChatManager.instance.SendMsg(msg);

            return string.Empty;
        }
    }
}

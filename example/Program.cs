/*
 * Drives one pass through the KTV space part from the command line. Four arguments fill the user
 * fields of the shared bundle, a camera named Main Camera is created, and the part is registered
 * and entered with a new SingerInfo. The program then prints the avatar, its camera settings and
 * the singer room, and finally presses the room's back button.
 */
using System;
using Context;
using GameProcess;
using GameRole.Model;
using KTVSpace;
using NGUIWinManager;
using Summary.GameLogic.SingerSpace;
using Summary.GameLogic.SingerSpace.Data;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// Main needs at least four arguments, or indexing throws IndexOutOfRangeException; each is
		// stored as a string, gender included.
		var bundle = ApplicationContext.Instance.GetBundle();
		bundle.SetValue("UserInfo.NickName", args[0]);
		bundle.SetValue("UserInfo.UserId", args[1]);
		bundle.SetValue("UserInfo.AccountId", args[2]);
		bundle.SetValue("UserInfo.Gender", args[3]);
		// Created before the part is entered; the followed-camera check below compares references,
		// so it prints True only for this very object.
		var camera = new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();
		var singer = new SingerInfo();
		GameProcessor.Instance.PartsMgr.Register(new KTVSpacePart());
		GameProcessor.Instance.PartsMgr.ChangeGamePart("GamePart_KTVSpace", singer);

		var myself = GameRoleManager.GetInstance().GetMySelf();
		var config = myself.ControllerCameraConfig;
		Console.WriteLine($"avatar: {myself.Name} {myself.UserId} {myself.Gender}");
		Console.WriteLine($"camera: {config.Distance} {config.Pitch} {config.Yaw}, follows Main Camera: {myself.FollowedCamera == camera}");
		var room = (DlgSingerRoom)WindowManager.Instance.GetWindow("DlgSingerRoom");
		Console.WriteLine($"singer room shown with the singer: {room.Singer == singer}");

		// Back runs whatever callback the room got in InitData; the next line asks the role
		// manager afresh, so a released manager yields a new one with no avatar.
		room.OnBackClick();
		Console.WriteLine($"avatar released: {GameRoleManager.GetInstance().GetMySelf() == null}");
	}
}

/*
 * Keeps the player's own avatar record in a lazily created manager that can be dropped and
 * recreated. CreateMyself builds the record from name, id and gender, stores it and hands it
 * straight to the callback. LSGameRoleModule.Quit releases the manager, after which GetInstance
 * returns a fresh one whose avatar is null.
 */
using System;
using UnityEngine;
using BS_RoleControler;

namespace GameRole.Model
{
	public class RoleInfo
	{
		public string roleName;
	}

	public class GameRole
	{
		public string Name;
		public string UserId;
		public int Gender;
		public BSCameraConfig ControllerCameraConfig;
		public Camera FollowedCamera;
	}

	public class GameRoleManager
	{
		private static GameRoleManager _instance;
		private GameRole _mySelf;

		public static GameRoleManager GetInstance()
		{
			// Created on first call and again on the first call after each Release.
			return _instance ?? (_instance = new GameRoleManager());
		}

		public static void Release()
		{
			// Drops the whole manager; code still holding the old instance keeps seeing its
			// avatar.
			_instance = null;
		}

		public GameRole GetMySelf()
		{
			return _mySelf;
		}

		public void SetMySelf(GameRole role)
		{
			_mySelf = role;
		}
	}
}

namespace GameRole.Plugin
{
	public class LSGameRoleModule
	{
		public void Initialize(object param)
		{
			Model.GameRoleManager.GetInstance();
		}

		public void Quit()
		{
			Model.GameRoleManager.Release();
		}
	}
}

namespace BS_RoleControler
{
	public class BSCameraConfig
	{
		public float Distance;
		public float Pitch;
		public float Yaw;
	}
}

namespace NDFaceAdapter
{
	public static class NDFaceAdapter
	{
		public static void CreateMyself(string name, string userId, int gender, Vector3 position, Vector3 rotation, Action<GameRole.Model.GameRole> onCreated, int priority, bool isMyself)
		{
			var role = new GameRole.Model.GameRole { Name = name, UserId = userId, Gender = gender };
			GameRole.Model.GameRoleManager.GetInstance().SetMySelf(role);
			// Runs after the role is stored, so GetMySelf inside the callback already returns it.
			onCreated(role);
		}
	}
}

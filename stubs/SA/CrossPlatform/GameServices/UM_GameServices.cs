// Stand-in for the mobile services plug-in: the game services (UM_GameService: sign-in and leaderboards).
// Sign-in succeeds for a local player, sign-out ends it; the best submitted score per board is kept and
// showing a board prints it.
using System;
using System.Collections.Generic;
using SA.Foundation.Templates;
using UnityEngine;

namespace SA.CrossPlatform.GameServices {
	public enum UM_PlayerState {
		SIGNED_OUT,
		SIGNED,
	}

	public class UM_PlayerInfo {
		public UM_PlayerInfo(UM_PlayerState state) { State = state; }

		public UM_PlayerState State { get; }
	}

	public interface UM_iSignInClient {
		UM_PlayerInfo PlayerInfo { get; }
		void SingIn(Action<SA_Result> callback);
		void SingOut(Action<SA_Result> callback);
	}

	public interface UM_iLeaderboardsClient {
		void SubmitScore(string leaderboardId, long score, int context, Action<SA_Result> callback);
		void ShowUI(string leaderboardId, Action<SA_Result> callback);
	}

	class UM_StandInSignInClient : UM_iSignInClient {
		public UM_PlayerInfo PlayerInfo { get; private set; } = new UM_PlayerInfo(UM_PlayerState.SIGNED_OUT);

		public bool IsSigned => PlayerInfo.State == UM_PlayerState.SIGNED;

		public void SingIn(Action<SA_Result> callback) {
			PlayerInfo = new UM_PlayerInfo(UM_PlayerState.SIGNED);
			Engine.Out.WriteLine("[sign-in] signed in");
			callback?.Invoke(new SA_Result());
		}

		public void SingOut(Action<SA_Result> callback) {
			if (!IsSigned) {
				callback?.Invoke(new SA_Result(new SA_Error(1, "Player is not signed in")));
				return;
			}
			PlayerInfo = new UM_PlayerInfo(UM_PlayerState.SIGNED_OUT);
			Engine.Out.WriteLine("[sign-in] signed out");
			callback?.Invoke(new SA_Result());
		}
	}

	class UM_StandInLeaderboardsClient : UM_iLeaderboardsClient {
		readonly Dictionary<string, long> m_best = new Dictionary<string, long>();

		/// <summary>
		/// The context argument is ignored and nothing leaves this process, unlike the plug-in,
		/// which submits the score to the platform's leaderboard service.
		/// </summary>
		public void SubmitScore(string leaderboardId, long score, int context, Action<SA_Result> callback) {
			if (!UM_GameService.Signed.IsSigned) {
				callback?.Invoke(new SA_Result(new SA_Error(1, "Player is not signed in")));
				return;
			}
			if (!m_best.TryGetValue(leaderboardId, out long best) || score > best) {
				m_best[leaderboardId] = score;
			}
			callback?.Invoke(new SA_Result());
		}

		public void ShowUI(string leaderboardId, Action<SA_Result> callback) {
			if (!UM_GameService.Signed.IsSigned) {
				callback?.Invoke(new SA_Result(new SA_Error(1, "Player is not signed in")));
				return;
			}
			if (m_best.TryGetValue(leaderboardId, out long best)) {
				Engine.Out.WriteLine("[leaderboard] " + leaderboardId + ": " + best + " (best)");
			} else {
				Engine.Out.WriteLine("[leaderboard] " + leaderboardId + ": no score");
			}
			callback?.Invoke(new SA_Result());
		}
	}

	public static class UM_GameService {
		static UM_StandInSignInClient s_signIn;
		static UM_StandInLeaderboardsClient s_leaderboards;

		internal static UM_StandInSignInClient Signed => s_signIn ??= new UM_StandInSignInClient();

		public static UM_iSignInClient SignInClient => Signed;
		public static UM_iLeaderboardsClient LeaderboardsClient => s_leaderboards ??= new UM_StandInLeaderboardsClient();

		internal static void ResetStandIn() {
			s_signIn = null;
			s_leaderboards = null;
		}
	}
}

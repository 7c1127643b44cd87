using System;
using System.Collections.Generic;
using Zaltanix.Frameworks.Clans.Model;

namespace Zaltanix.Frameworks.Clans.Systems
{
    /// <summary>
    /// Errors of the clan operations; a failed call gives the server's error code (ErrorCodes), hence the values.
    /// </summary>
    public enum EClanOperationError
    {
        None = 0,
        ServerUnknownError = 2,
        ServerException = 3,
        InvalidName = 1701,
        NameAlreadyInUse = 1702,
        NotEnoughLevel = 1703,
        NotEnoughResources = 1704,
        AlreadyInClan = 1705,
        ExitDelayNotExpired = 1706,
        NotInClan = 1707,
        NotEnoughPermissions = 1708,
        NoClanFound = 1709,
        MemberLimitReached = 1710
    }

    public interface IClanSystem
    {
        bool Create(string name, string description, IDictionary<string, string> visuals, Action<IClan, EClanOperationError> onServerReply);
        bool Find(string fuzzyName, Action<IEnumerable<IClan>, EClanOperationError> onServerReply);
        bool FindSuggestions(Action<IEnumerable<IClan>, EClanOperationError> onServerReply);
        bool GetClan(string clanId, Action<IClan, EClanOperationError> onServerReply);
        bool Join(string clanId, Action<IClan, EClanOperationError> onServerReply);
        bool Leave(string clanId, Action<EClanOperationError> onServerReply);
        bool KickPlayer(string clanId, string userId, Action<EClanOperationError> onServerReply);
        bool UpdateDetails(string description, Dictionary<string, string> visuals, Action<IClan, EClanOperationError> onServerReply);
        bool UpdateDescription(string description, Action<IClan, EClanOperationError> onServerReply);
        bool UpdateVisuals(Dictionary<string, string> visuals, Action<IClan, EClanOperationError> onServerReply);
        bool CanKickPlayers();
        bool IsMember();
        bool IsMember(string memberId, string clanId);
        bool IsLeader();
        bool IsLeader(string memberId, string clanId);
        bool CanJoin();
        bool CanCreate();
        int CalculateRemainigTimeToJoin();
        void RefreshWarehouses();
    }
}

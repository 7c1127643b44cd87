/*
 * Builds the server request that evolves a character. Once the container finishes injecting,
 * OnInject adds the session parameter from the injected server settings and sets the command path.
 * Assigning Id or Time adds further parameters, and the nested Factory lets the container create
 * instances.
 */
using zaltanix.corebase;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using Newtonsoft.Json;
using Zenject;

public class CallCharacterEvolve : CallBase
{
  [Inject(Id = "localplayer")]
  public IGameDynamicModel dynamicData;

  [Inject] public CoreServerSettings serverSettings;

  public string id;

  [JsonIgnore]
  public int Time
  {
    // Time can only be set, and it is sent as its decimal string, so 90 becomes "90". JsonIgnore
    // keeps it out of serialization.
    set { AddParameter("time", value.ToString()); }
  }

  public string Id
  {
    set { AddParameter("id", value); }
  }

  public string message = string.Empty;

  [Inject]
  public void OnInject()
  {
    AddParameter("session", serverSettings.session);
    command = "/CharacterService/EvolveCharacter";
  }

  #region Events

  protected override void OnTerminatedOk()
  {
    base.OnTerminatedOk();
  }

  protected override void OnTerminatedFail()
  {
    base.OnTerminatedFail();
  }

  #endregion

  public class Factory : CallCreator<CallCharacterEvolve>
  {
  }
}

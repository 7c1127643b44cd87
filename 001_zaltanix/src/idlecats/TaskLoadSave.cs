/*
 * Task that makes sure a save exists before play. An offline user, or one with no recorded save
 * time, needs only a local save, and a starter save is created if none exists. Otherwise it loads
 * the save and completes on success, or on error when a local save exists. With no local save, a
 * "JSON" error creates a starter save. Any other error tries a server load, where a download error
 * also falls back to a starter save and any other code posts a connection LoginErrorEvent without
 * completing.
 */
using zaltanix.corebase.user;
using zaltanix.taskmanager;
using zaltanix.kernel;
using Zaltanix.Kernel;
using Zenject;

namespace zaltanix.idlecats
{
    public class TaskLoadSave : Task
    {
        [Inject] private SaveSystem _saveSystem;

        [Inject(Id = "localplayer")] private UserModel _userModel;

        [Inject] private IMessageBusGlobalSubscriber _messageBus;

        /// <summary>
        /// Writes a starter save through SaveSystem so that later loads find a local save.
        /// </summary>
        private void CreateStartSave()
        {
            SaveModel saveModel = SaveModel.CreateStarterSave();
            _saveSystem.Save(saveModel);
        }

        protected override void DoStart()
        {
            // A data_saved_time of zero or below is treated as no save recorded.
            if (_userModel.data_saved_time <= 0 || _userModel.isOffline)
            {
                if (!_saveSystem.IsLocalSaveAvailable())
                {
                    CreateStartSave();
                }

                Complete();
                return;
            }

            _saveSystem.Load(
                saveModel =>
                {
                    Complete();
                },
                error =>
                {
                    if (!_saveSystem.IsLocalSaveAvailable())
                    {
                        if (error == "JSON")
                        {
                            CreateStartSave();
                            Complete();
                        }
                        else
                        {
                            _saveSystem.ServerLoad(
                                serverSaveModel =>
                                {
                                    Complete();
                                },
                                errorCode =>
                                {
                                    if (errorCode == ErrorCodes.ErrorDownloadingGameData)
                                    {
                                        CreateStartSave();
                                        Complete();
                                    }
                                    else
                                    {
                                        // Reported as a connection error whatever the actual code
                                        // was; the task stays incomplete.
                                        LoginErrorEvent errorEvent = new LoginErrorEvent(2, ErrorCodes.ConnectionError);
                                        UnityEngine.Debug.LogError($"errorCode: {errorEvent.errorCode}, userId: {_userModel.Id}");
                                        _messageBus.Notify(errorEvent);
                                    }
                                }
                            );
                        }
                    }
                    else
                    {
                        Complete();
                    }
                });
        }
    }
}

using Zaltanix.Kernel.Tasking;
using System;
using UnityEngine;

namespace Zaltanix.Core.Game.Bundles
{
    //Representa la configuracion de un repositorio.
    public class RepositoryConfig
    {
        // Monobehaviour necesario para lanzar corrutinas que no dependan de clases no Monobehaviour.
        public MonoBehaviour monoB;

        // Nombre del bundles.
        public string bundleName;

        // Direccion con el que se descargara el bundle.
        public string url;

        // Hash del bundle.
        public Hash128 hash;

        // Version del bundle.
        public uint version;

        // CRC del bundle, usado por el metodo de descarga unity.
        public uint crc;

        // Action que se llamara si se produce un error.
        public Action<object> taskOnError;

        /// <summary>
        /// The caller fills every field; monoB runs the download coroutine and taskOnError receives
        /// any failure.
        /// </summary>
        public RepositoryConfig()
        {
        }
    }


}

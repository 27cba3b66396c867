/*
 * Serializable grouping of authored state and action animation lists, reusing the same view types
 * that ActorView exposes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Common.Actors {
    [Serializable]
    public class ActorAnimations {
        public List<ActorStateView> States;
        public List<ActorActionView> Actions;
    }
}

/*
 * Tracks which actors are present across snapshots and reports the ones that appeared or vanished.
 * A map keyed by actor ID, guarded by lockObject, holds each living actor from the last snapshot,
 * and actors at zero HP count as absent. SetCurrentData compares a new list with the map, updates
 * the map, raises PopEntity or UnpopEntity for each change and returns both lists. If the map was
 * empty before the call, it raises nothing and returns empty lists.
 */
using Sharlayan.Core;
using System;
using System.Collections.Generic;

namespace RenvoNo
{
    public class EntityPopManager
    {
        public event EventHandler<GenericEventArgs> PopEntity;
        public event EventHandler<GenericEventArgs> UnpopEntity;

        private object lockObject = new object();

        private Dictionary<uint, ActorItem> entityMap = new Dictionary<uint, ActorItem>();

        public EntityPopManager()
        {
            // Tag is free for callers to use and starts as null.
            this.Tag = null;
        }

        /// <summary>
        ///  初期化
        /// </summary>
        public void ClearEntities()
        {
            lock (this.lockObject)
            {
                this.entityMap.Clear();
            }
        }

        /// <summary>
        ///  リスト情報からの初期化
        /// </summary>
        /// <param name="list">リスト</param>
        public void InitializeEntities(List<ActorItem> list)
        {
            lock (this.lockObject)
            {
                // Zero-HP actors are left out. A duplicate ID makes Dictionary.Add throw, which
                // leaves the map partly filled.
                this.entityMap.Clear();

                foreach (ActorItem item in list)
                {
                    if (item.HPCurrent == 0)
                    {
                        continue;
                    }

                    this.entityMap.Add(item.ID, item);
                }
            }
        }

        /// <summary>
        ///  現在のEntity一覧を設定し、出現・消滅したEntityを返却する
        ///  初回はどちらも空のリストを返却
        /// </summary>
        /// <param name="list">現在のEntity一覧</param>
        public EntityPopUnpopData SetCurrentData(List<ActorItem> list)
        {
            List<ActorItem> popList = new List<ActorItem>();
            List<ActorItem> unpopList = new List<ActorItem>();
            // An empty map, whether new, cleared or emptied by a snapshot, makes this call set the
            // baseline without reporting anything.
            bool isFirst = (this.entityMap.Count == 0);

            lock (this.lockObject)
            {
                Dictionary<uint, ActorItem> tmpMap = new Dictionary<uint, ActorItem>();
                foreach (ActorItem actor in list)
                {
                    if (actor.HPCurrent != 0)
                    {
                        // Only the first living entry for each ID counts. Known IDs are
                        // overwritten with the newest read.
                        if (!tmpMap.ContainsKey(actor.ID))
                        {
                            tmpMap.Add(actor.ID, actor);

                            if (!this.entityMap.ContainsKey(actor.ID))
                            {
                                popList.Add(actor);
                            }

                            this.entityMap[actor.ID] = actor;
                        }
                    }
                    else
                    {
                        // A tracked actor at zero HP is reported as vanished at once, with its
                        // zero-HP entry.
                        if (this.entityMap.ContainsKey(actor.ID))
                        {
                            unpopList.Add(actor);
                            this.entityMap.Remove(actor.ID);
                        }
                    }
                }

                // Missing IDs are collected first and removed afterwards, because a Dictionary
                // cannot change while its keys are enumerated. Example: map {1,2,3} and list {2, 3
                // at 0 HP, 4} give pop [4] and unpop [3,1].
                List<uint> removeList = new List<uint>();
                foreach (uint entityID in this.entityMap.Keys)
                {
                    if (!tmpMap.ContainsKey(entityID))
                    {
                        unpopList.Add(this.entityMap[entityID]);
                        removeList.Add(entityID);
                    }
                }
                foreach (uint entityID in removeList)
                {
                    this.entityMap.Remove(entityID);
                }
            }

            if (isFirst)
            {
                return new EntityPopUnpopData()
                {
                    PopList = new List<ActorItem>(),
                    UnpopList = new List<ActorItem>()
                };
            }

            // Handlers run after the lock is released.
            foreach (ActorItem item in popList)
            {
                this.OnPopEntity(item);
            }
            foreach (ActorItem item in unpopList)
            {
                this.OnUnpopEntity(item);
            }

            return new EntityPopUnpopData()
            {
                PopList = popList,
                UnpopList = unpopList,
            };
        }

        private void OnPopEntity(ActorItem item)
        {
            if (this.PopEntity != null)
            {
                this.PopEntity(this, new GenericEventArgs() { Value = item });
            }
        }

        private void OnUnpopEntity(ActorItem item)
        {
            if (this.UnpopEntity != null)
            {
                this.UnpopEntity(this, new GenericEventArgs() { Value = item });
            }
        }

        /// <summary>
        ///  管理しているEntityのリストを取得する
        /// </summary>
        public Dictionary<uint, ActorItem> GetAllEntities()
        {
            // Returns a copy built under the lock, so callers can enumerate it while snapshots
            // keep changing the map; the ActorItem objects themselves are shared.
            Dictionary<uint, ActorItem> retMap = new Dictionary<uint, ActorItem>();
            lock (lockObject)
            {
                foreach (uint id in entityMap.Keys)
                {
                    retMap.Add(id, entityMap[id]);
                }
            }
            return retMap;
        }

        /// <summary>
        ///  破棄処理
        /// </summary>
        public void Dispose()
        {
            // Detaches all handlers and keeps the map.
            this.PopEntity = null;
            this.UnpopEntity = null;
        }

        public object Tag { get; set; }

        public class EntityPopUnpopData
        {
            public List<ActorItem> PopList { get; set; }
            public List<ActorItem> UnpopList { get; set; }
        }
    }
}

/*
 * Wraps one guild member's JSON property object and exposes its keys as lazily cached properties.
 * Each getter reads its key only while the backing field still holds its unset marker (-1 for
 * ints, null for strings, 0 for SeasonScore), then keeps the parsed value. A missing key leaves
 * the marker in place, so the getter returns it and checks the JSON again on the next call.
 * UpdateProperty swaps in a new JSON object and resets every marker; assigning Property directly
 * leaves the old values cached.
 */
namespace Module.Guild
{
    /// <summary>
    /// 公会所有成员数据
    /// </summary>
    public class GuildMemberData
    {
        public string PlayerId;
        /// <summary>
        /// Must be non-null before any getter below runs, since each one calls ContainsKey on it.
        /// </summary>
        public LitJson.JsonData Property;

        private string _name;
        /// <summary>
        /// -1 marks the value as not yet read; a real value of -1 looks unset and is read again on
        /// every access.
        /// </summary>
        private int _lvl = -1;
        private int _job = -1;
        private int _duty = -1;
        private int _joint = -1;
        private int _offt = -1;
        private int _active = -1;
        private int _wfund = -1;
        private int _totalctb = -1;
        private int _combat = -1;
        /// <summary>
        /// Caches the JSON id key and is separate from the public PlayerId field.
        /// </summary>
        private string _id;
        private int _sex = -1;
        private int _hair = -1;
        private int _d_p_drink = -1;
        private int _d_p_food = -1;
        private int _d_p_hall = -1;
        private int _d_p_t = -1;
        /// <summary>
        /// Uses 0 as the unread marker because the field is unsigned, so a real score of 0 is read
        /// again each time.
        /// </summary>
        private uint _seasonScore = 0;

        public string Name
        {
            get
            {
                if (_name == null)
                {
                    if (Property.ContainsKey("name"))
                    {
                        // Converted with ToString, so a non-string JSON value still comes back as
                        // text.
                        _name = Property["name"].ToString();
                    }
                }
                return _name;
            }
        }

        public string ID
        {
            get
            {
                if (_id == null)
                {
                    if (Property.ContainsKey("id"))
                    {
                        _id = Property["id"].ToString();
                    }
                }
                return _id;
            }
        }

        public int Lvl
        {
            get
            {
                if (_lvl == -1)
                {
                    if (Property.ContainsKey("lvl"))
                    {
                        // Each int getter casts the JSON value directly; the same lazy pattern
                        // repeats for every key below.
                        _lvl = (int)Property["lvl"];
                    }
                }
                return _lvl;
            }
        }

        public int Job
        {
            get
            {
                if (_job == -1)
                {
                    if (Property.ContainsKey("job"))
                    {
                        _job = (int)Property["job"];
                    }
                }
                return _job;
            }
        }

        public int Duty
        {
            get
            {
                if (_duty == -1)
                {
                    if (Property.ContainsKey("duty"))
                    {
                        _duty = (int)Property["duty"];
                    }
                }
                return _duty;
            }
        }

        public int Joint
        {
            get
            {
                if (_joint == -1)
                {
                    if (Property.ContainsKey("joint"))
                    {
                        _joint = (int)Property["joint"];
                    }
                }
                return _joint;
            }
        }

        public int Offt
        {
            get
            {
                if (_offt == -1)
                {
                    if (Property.ContainsKey("offt"))
                    {
                        _offt = (int)Property["offt"];
                    }
                }

                // Runs on every access, after the cache step: a nonzero value on the local
                // player's own entry is replaced by 0 and cached, so that player shows as online.
                // Example: offt 1200 on another member returns 1200; the same value on the
                // player's own entry returns 0.
                if (_offt != 0)
                {
                    // Compares the PlayerId field, not the ID property read from JSON, so PlayerId
                    // must be filled for this override to apply.
                    if (PlayerId == Singleton<HeroModel>.Instance.GetPlayerId())
                    {
                        _offt = 0; //玩家自己视为在线
                    }
                }
                
                return _offt;
            }
        }

        public int Active
        {
            get
            {
                if (_active == -1)
                {
                    if (Property.ContainsKey("active"))
                    {
                        _active = (int)Property["active"];
                    }
                }
                return _active;
            }
        }

        public int Wfund
        {
            get
            {
                if (_wfund == -1)
                {
                    if (Property.ContainsKey("wfund"))
                    {
                        _wfund = (int)Property["wfund"];
                    }
                }
                return _wfund;
            }
        }

        public int Totalctb
        {
            get
            {
                if (_totalctb == -1)
                {
                    if (Property.ContainsKey("totalctb"))
                    {
                        _totalctb = (int)Property["totalctb"];
                    }
                }
                return _totalctb;
            }
        }

        public int Combat
        {
            get
            {
                if (_combat == -1)
                {
                    if (Property.ContainsKey("combat"))
                    {
                        _combat = (int)Property["combat"];
                    }
                }
                return _combat;
            }
        }

        public int Sex
        {
            get
            {
                if (_sex == -1)
                {
                    if (Property.ContainsKey("sex"))
                    {
                        _sex = (int)Property["sex"];
                    }
                }

                return _sex;
            }
        }

        public int Hair
        {
            get
            {
                if (_hair == -1)
                {
                    if (Property.ContainsKey("hair"))
                    {
                        _hair = (int)Property["hair"];
                    }
                }

                return _hair;
            }
        }

        public int DPDrink
        {
            get
            {
                if (_d_p_drink == -1)
                {
                    if (Property.ContainsKey("d_p_drink"))
                    {
                        _d_p_drink = (int)Property["d_p_drink"];
                    }
                }
                return _d_p_drink;
            }
        }

        public int DPFood
        {
            get
            {
                if (_d_p_food == -1)
                {
                    if (Property.ContainsKey("d_p_food"))
                    {
                        _d_p_food = (int)Property["d_p_food"];
                    }
                }
                return _d_p_food;
            }
        }

        public int DPHall
        {
            get
            {
                if (_d_p_hall == -1)
                {
                    if (Property.ContainsKey("d_p_hall"))
                    {
                        _d_p_hall = (int)Property["d_p_hall"];
                    }
                }
                return _d_p_hall;
            }
        }

        public int DPT
        {
            get
            {
                if (_d_p_t == -1)
                {
                    if (Property.ContainsKey("d_p_t"))
                    {
                        _d_p_t = (int)Property["d_p_t"];
                    }
                }
                return _d_p_t;
            }
        }
        
        /// <summary>
        /// Reads the seasonscore key; an absent key or a score of 0 keeps returning 0 and re-checks
        /// the JSON on each call.
        /// </summary>
        public uint SeasonScore
        {
            get
            {
                if (_seasonScore == 0)
                {
                    if (Property.ContainsKey("seasonscore"))
                    {
                        // The JSON number is unboxed as a long first and then narrowed to uint, so
                        // a score of 42 comes back as 42.
                        _seasonScore = (uint)(long)Property["seasonscore"];
                    }
                }
                return _seasonScore;
            }
        }
        
        public void UpdateProperty(LitJson.JsonData property)
        {
            // Resetting in the same call as the assignment keeps the getters from serving values
            // cached from the previous JSON object.
            Property = property;
            
            _name = null;
            _lvl = -1;
            _job = -1;
            _duty = -1;
            _joint = -1;
            _offt = -1;
            _active = -1;
            _wfund = -1;
            _totalctb = -1;
            _combat = -1;
            _id = null;
            _sex = -1;
            _hair = -1;
            _d_p_drink = -1;
            _d_p_food = -1;
            _d_p_hall = -1;
            _d_p_t = -1;
            // Back to 0, this field's unread marker, unlike the -1 used for the int fields.
            _seasonScore = 0;
        }
    }
}

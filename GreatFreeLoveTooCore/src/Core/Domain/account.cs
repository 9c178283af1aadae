/*
 * Maps one accounts row. IsBall is 1 while the account holds the ball; RecvBallDate stays null
 * until it is set.
 */
using System;
using LinqToDB.Mapping;

namespace WELNOVEL.GreatFreeLoveTooCore.Core.Domain
{
    public class account
    {
        /// <summary>
        /// Generated by the database on insert.
        /// </summary>
        [PrimaryKey, Identity]
        public int AccountID { get; set; }
        public string Username { get; set; }
        public string Email { get; set; }
        public int IsBall { get; set; }
        public int IsDeleted { get; set; }
        public DateTime? RecvBallDate { get; set; }
    }
}

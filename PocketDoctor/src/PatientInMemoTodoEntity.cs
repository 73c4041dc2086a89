/*
 * Mirrors an ApiPatientInMemoTodo as a page-side entity: the parameterless constructor leaves
 * every property at its default, while the other copies each property one to one with no
 * conversion or validation.
 */
using System;
using System.Collections.Generic;
using Ralnerex.Framework;

namespace PocketDoctor
{
	public class PatientInMemoTodoEntity 
	{

		public string Id { get; set; }
		public string CreatorId { get; set; }
		public DateTime? CreatedAt { get; set; }
		public string BeginDate { get; set; }
		public string Begin { get; set; }
		public string End { get; set; }
		public TodoType? EStstus { get; set; }
		public string IdValue { get; set; }
		public string Title { get; set; }
		public string Desc { get; set; }
		public int? Private { get; set; }
		public string ObjectType { get; set; }
		public string ObjectId { get; set; }
		public string ObjectName { get; set; }
		public int? Type { get; set;}
		public int? Status {get;set;}
		public List<ApiPatientInMemoAtt> Attachs {get; set;}

		public PatientInMemoTodoEntity () {}

		public PatientInMemoTodoEntity (ApiPatientInMemoTodo entity)
		{
			Id = entity.Id;
			CreatorId = entity.CreatorId;
			CreatedAt = entity.CreatedAt;
			BeginDate = entity.BeginDate;
			Begin = entity.Begin;
			End = entity.End;
			EStstus = entity.EStstus;
			IdValue = entity.IdValue;
			Title = entity.Title;
			Desc = entity.Desc;
			Private = entity.Private;
			ObjectType = entity.ObjectType;
			ObjectId = entity.ObjectId;
			ObjectName = entity.ObjectName;
			Type = entity.Type;
			Status = entity.Status;
			// Only the list reference is copied, so both objects share one attachment list and
			// changes made through either are seen by the other.
			Attachs = entity.Attachs;
		}
	}
}

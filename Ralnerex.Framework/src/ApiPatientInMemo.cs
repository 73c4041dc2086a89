/*
 * Converts memos and their images between the SQLite rows dbPatientMemo and dbPatientMemoImage and
 * these transfer objects. Each class has a constructor that reads a row and a ParseTodb that
 * builds a new row; an image is tied to its memo only through MemoId.
 */
using System.Collections.Generic;

namespace Ralnerex.Framework
{
    public class ApiPatientInMemo
    {
        public ApiPatientInMemo() { }

        /// <summary>
        /// Copies Id so the object still points at its stored row, but PatId is not read, so it
        /// stays null until set.
        /// </summary>
        public ApiPatientInMemo(dbPatientMemo entity)
        {
            this.Id = entity.Id;
            this.Title = entity.Title;
            this.Content = entity.Content;
            this.CreateTime = entity.CreateTime;
        }

        /// <summary>
        /// Returns a new row with no Id, so it describes a fresh record. CreatorId, CreatedAt and
        /// apiMemoImage are not written; each image needs its own ParseTodb.
        /// </summary>
        public dbPatientMemo ParseTodb()
        {
            return new dbPatientMemo()
            {
                Title = Title,
                Content = Content,
                CreateTime = CreateTime,
                PatId = PatId
            };
        }

        public int Id { get; set; }
        public string CreatorId { get; set; }
        public string CreatedAt { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public string CreateTime { get; set; }
        public List<ApiPatientInMemoImage> apiMemoImage { get; set; }
        public string PatId { get; set; }
    }

    public class ApiPatientInMemoImage
    {
        public ApiPatientInMemoImage() { }
        /// <summary>
        /// Renames on the way: ImagePath becomes MemoImage and ImagePathShink becomes
        /// MemoImageShink; the image row's own Id is not kept.
        /// </summary>
        public ApiPatientInMemoImage(dbPatientMemoImage entity)
        {
            this.MemoId = entity.MemoId;
            this.MemoImage = entity.ImagePath;
            this.MemoImageShink = entity.ImagePathShink;

        }
        public dbPatientMemoImage ParseTodb()
        {
            return new dbPatientMemoImage()
            {
                MemoId = MemoId,
                ImagePath = MemoImage,
                ImagePathShink = MemoImageShink
            };
        }
        /// <summary>
        /// The only link between an image row and its memo row.
        /// </summary>
        public int MemoId { get; set; }
        public string MemoImage { get; set; }
        public string MemoImageShink { get; set; }
    }

}

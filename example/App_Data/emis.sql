-- eMIS example site: demo tables (MariaDB). Loaded by run.sh on every start.
create or replace table emis_demo (
  id varchar(32) not null primary key,
  name varchar(50),
  category varchar(50),
  status varchar(20),
  birthday date,
  remark text,
  memo varchar(50),
  filepath varchar(200),
  photo longblob,
  photo_file varchar(200),
  attachments varchar(500),
  note varchar(50)
);
insert into emis_demo (id, name, category, status, birthday, remark, memo) values
('d01','张三','教师','1','1980-01-15','','m'),('d02','李四','学生','2','1990-02-16','','m'),
('d03','王五','学生','1','1991-03-17','','m'),('d04','赵六','教师','2','1982-04-18','','m'),
('d05','孙七','学生','1','1993-05-19','','m'),('d06','周八','职员','2','1984-06-20','','m'),
('d07','吴九','学生','1','1995-07-21','','m'),('d08','郑十','教师','2','1986-08-22','','m'),
('d09','钱一','职员','1','1997-09-23','','m'),('d10','陈二','学生','2','1988-10-24','','m'),
('d11','刘三','教师','1','1999-11-25','','m'),('d12','杨四','职员','2','1979-12-26','','m');

create or replace table emis_status (
  text varchar(20),
  value varchar(20)
);
insert into emis_status values ('在职','1'),('离职','2');

create or replace table emis_tree (
  nodeid varchar(32) not null primary key,
  parid varchar(32),
  text varchar(50),
  cx int,
  evt varchar(200)
);
insert into emis_tree values
('n1','root','学院',1,'nodeClicked(''n1'')'),('n2','root','部门',2,'nodeClicked(''n2'')'),
('n11','n1','计算机学院',1,'nodeClicked(''n11'')'),('n12','n1','数学学院',2,'nodeClicked(''n12'')'),
('n21','n2','教务处',1,'nodeClicked(''n21'')');

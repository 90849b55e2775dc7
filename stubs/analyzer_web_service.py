#!/usr/bin/env python3
"""Stand-in for the analyzer web service that RestApiConnector and IncomeVerifyer talk to.

Usage: python3 stubs/analyzer_web_service.py PORT DATABASE_FILE

Listens on localhost only, keeps the items, category nodes and users in the SQLite file (the
tables of DatabaseOperations, created when absent), and answers the addresses of IncomeConstants
with the JSON names of IncomeItem, CategoryNodeItem, UserData and RestApiConnector's summaries.
The licence addresses always refuse: they answer the posted licence with analyzer_allowed 0.
"""
import json
import re
import sqlite3
import sys
from contextlib import closing
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs

TABLES = [
    """CREATE TABLE IF NOT EXISTS [categorynodes] (
       [categorynodeid] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
       [parentid] INTEGER NULL, [categorynodename] NVARCHAR(50) NULL)""",
    """CREATE TABLE IF NOT EXISTS [items] (
       [itemid] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, [date] TEXT NULL, [source] INTEGER NULL,
       [gross] REAL NULL, [note] TEXT NULL, [enteredat] TEXT NULL)""",
    """CREATE TABLE IF NOT EXISTS [users] (
       [userid] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
       [username] NVARCHAR(50) UNIQUE NOT NULL, [password] NVARCHAR(50) NULL)""",
]
ITEM_COLUMNS = "itemid, date, source, gross, note, enteredat"
LICENSE_NUMBERS = ("analyzer_id", "analyzer_totalcount", "analyzer_messtype", "analyzer_messshown")


class Handler(BaseHTTPRequestHandler):
    def query(self, sql, parameters=()):
        with closing(sqlite3.connect(self.server.database)) as connection, connection:
            connection.row_factory = sqlite3.Row
            cursor = connection.execute(sql, parameters)
            return [dict(row) for row in cursor.fetchall()], cursor.lastrowid

    def answer(self, value, status=200):
        body = json.dumps(value).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def form(self):
        length = int(self.headers.get("Content-Length") or 0)
        fields = parse_qs(self.rfile.read(length).decode("utf-8"), keep_blank_values=True)
        return {key: values[0] for key, values in fields.items()}

    def clauses(self, fields, order=True):
        sql = ""
        if fields.get("where_clause"):
            sql += " WHERE " + fields["where_clause"]
        if order and fields.get("order_by_clause"):
            sql += " ORDER BY " + fields["order_by_clause"]
        return sql

    def item(self, item_id):
        rows, _ = self.query("SELECT " + ITEM_COLUMNS + " FROM items WHERE itemid = ?", (item_id,))
        return rows[0] if rows else None

    def category(self, category_id):
        rows, _ = self.query("SELECT * FROM categorynodes WHERE categorynodeid = ?", (category_id,))
        return rows[0] if rows else None

    def do_GET(self):
        path = self.path.rstrip("/")
        match = re.fullmatch(r"/items/(\d+)", path)
        if match:
            found = self.item(int(match.group(1)))
            return self.answer(found) if found else self.answer({"error": "no such item"}, 404)
        if path == "/categorynodes":
            return self.answer(self.query("SELECT * FROM categorynodes ORDER BY categorynodename")[0])
        if path == "/users":
            return self.answer(self.query("SELECT * FROM users ORDER BY username")[0])
        self.answer({"error": "unknown address"}, 404)

    def do_POST(self):
        path = self.path.rstrip("/")
        fields = self.form()
        if path in ("/license", "/license/save"):
            license = {key: (int(value or 0) if key in LICENSE_NUMBERS else value) for key, value in fields.items()}
            license["analyzer_allowed"] = 0
            return self.answer(license)
        if path == "/items":
            return self.answer(self.query("SELECT " + ITEM_COLUMNS + " FROM items" + self.clauses(fields))[0])
        if path == "/summaries":
            sql = "SELECT source, SUM(gross) AS grossSum FROM items" + self.clauses(fields, False) + " GROUP BY source ORDER BY source"
            return self.answer(self.query(sql)[0])
        if path == "/totalnet":
            rows, _ = self.query("SELECT SUM(gross) AS grossSum FROM items" + self.clauses(fields, False))
            return self.answer({"source": 0, "grossSum": rows[0]["grossSum"] or 0})

        item_values = (fields.get("date"), fields.get("source"), float(fields.get("gross") or 0), fields.get("note"), fields.get("enteredat"))
        category_values = (fields.get("parentid"), fields.get("categorynodename"))
        if path == "/items/add":
            _, new_id = self.query("INSERT INTO items (date, source, gross, note, enteredat) VALUES (?, ?, ?, ?, ?)", item_values)
            return self.answer(self.item(new_id))
        if path == "/categorynodes/add":
            _, new_id = self.query("INSERT INTO categorynodes (parentid, categorynodename) VALUES (?, ?)", category_values)
            return self.answer(self.category(new_id))
        match = re.fullmatch(r"/(items|categorynodes)/(\d+)/(edit|delete)", path)
        if match:
            table, row_id, action = match.group(1), int(match.group(2)), match.group(3)
            if table == "items" and action == "edit":
                self.query("UPDATE items SET date = ?, source = ?, gross = ?, note = ?, enteredat = ? WHERE itemid = ?", item_values + (row_id,))
            elif table == "items":
                self.query("DELETE FROM items WHERE itemid = ?", (row_id,))
            elif action == "edit":
                self.query("UPDATE categorynodes SET parentid = ?, categorynodename = ? WHERE categorynodeid = ?", category_values + (row_id,))
            else:
                self.query("DELETE FROM categorynodes WHERE categorynodeid = ?", (row_id,))
            return self.answer({})
        self.answer({"error": "unknown address"}, 404)


def main():
    port, database = int(sys.argv[1]), sys.argv[2]
    with closing(sqlite3.connect(database)) as connection, connection:
        for table in TABLES:
            connection.execute(table)
    server = ThreadingHTTPServer(("localhost", port), Handler)
    server.database = database
    server.serve_forever()


if __name__ == "__main__":
    main()
